/*
 * A toggle built on a Button. Each click flips IsCheck, shows or hides the check image to match,
 * then raises onClick with the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 체크박스 UI 스크립트 입니다.
/// </summary>
[RequireComponent(typeof(Button))]
public class CheckBox : MonoBehaviour
{
    // 체크 상태
    public bool IsCheck = false;
    // 체크 이미지
    public Image CheckImage;
    // 체크 이벤트
    public CheckBoxEvent onClick;

    protected Button _Button;

    [System.Serializable]
    public class CheckBoxEvent : UnityEvent<bool> { }

    #region @ UNITY EVENT FONCTION

    // Use this for initialization
    void Awake()
    {
        _Button = GetComponent<Button>();
        _Button.onClick.AddListener(onBtnClick);
    }
	
	void Start ()
    {
        // Applies the inspector's starting value to the image.
        SetCheck(IsCheck);
    }

	void Update ()
    {
        
    }

	#endregion // UNITY EVENT FUNCTION

	#region @ CUSTOM FUNCTION

    /// <summary>
    /// Does not raise onClick, so changes made from code are silent. A missing CheckImage is
    /// skipped.
    /// </summary>
    public void SetCheck(bool isCheck)
    {
        IsCheck = isCheck;

        if (CheckImage != null)
        {
            CheckImage.gameObject.SetActive(IsCheck);
        }
    }

    private void onBtnClick()
    {
        SetCheck(!IsCheck);

        onClick.Invoke(IsCheck);
    }

    #endregion // CUSTOM FUNCTION
}
