/*
 * A language button whose label is the UI text keyed by its SystemLanguage name. Its click passes
 * that language to a UILocalization on its direct parent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 언어 선택 버튼입니다.
/// </summary>
public class BtnLocalSelect : MonoBehaviour
{
    #region @ Field

    public Text Text;

    protected Button _Button;

    public SystemLanguage SystemLanguage;

    #endregion // Field

    #region @ Unity Event Function

    void Awake ()
    {
        if(_Button == null)
            _Button = this.GetComponent<Button>();

        // Runtime listeners are cleared first, so BtnClick is the only one added by code.
        _Button.onClick.RemoveAllListeners();
        UIEventDelegateUtils.SetOnClick(_Button, BtnClick);
    }

    void Start ()
    {
        Text.text = TableText.Get.GetUIText(SystemLanguage.ToString());
    }

	void Update ()
    {
        
    }

    #endregion // Unity Event Function

    #region @ Custom Function

    private void BtnClick()
    {
        UILocalization loc = transform.parent.GetComponent<UILocalization>();
        // Without a UILocalization on the parent, the click does nothing.
        if (loc)
        {
            loc.SetLanguage(SystemLanguage);
        }
    }

    #endregion // Custom Function
}
