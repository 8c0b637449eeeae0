using UnityEngine;

/// <summary>
/// The start object of the scene: builds the fixed scene objects and starts what nothing else starts.
/// </summary>
public class Main : MonoBehaviour, IEventListener
{
    private bool isPatchEnded = false;

    void Awake()
    {
        Instantiate(Resources.Load<GameObject>("Prefabs/UIRoot"));
        GlobalValue.InitCommonLayerMaskField();
        ResolutionManager.Get.CalcResolution();
        InitalizeManager.CreateInstance();
    }

    void Start()
    {
        ScreenManager.Get().ScreenEnter(ScreenElement.ScreenIntro);
    }

    void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        if (gameEventType == GameEventType.StartPatch)
        {
            InitalizeManager.Get().StartPatch();
        }
    }

    void Update()
    {
        // UIIntro waits for EndPatch, which is sent once, the first frame the initializer is done.
        if (!isPatchEnded && InitalizeManager.Get().IsSuccessed)
        {
            isPatchEnded = true;
            EventManager.Get.SendGameEvent(GameEventType.EndPatch);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIPopup popup = UIPopupManager.Get.ActiveModalPopup();
            if (popup != null)
            {
                popup.Back();
            }
        }
    }
}
