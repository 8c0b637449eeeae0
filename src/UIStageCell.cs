using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the lobby's stage list: the five stages idx*5+1 to idx*5+5, each a button with its
/// number and stars, playable up to GameManager.GroupLastIndex.
/// </summary>
public class UIStageCell : MonoBehaviour
{
    private const int StageCount = 5;

    private Button[] stageButtons = new Button[StageCount];
    private int firstStage;

    void Awake()
    {
        for (int i = 0; i < StageCount; i++)
        {
            int n = i;
            stageButtons[i] = Utility.GetComponent<Button>(transform, string.Format("Stage_0{0}", i + 1));
            UIEventDelegateUtils.SetOnClick(stageButtons[i], () => ClickStage(firstStage + n));
        }
    }

    // Sent by LoopScrollRect for each cell it fills.
    void ScrollCellIndex(int idx)
    {
        firstStage = idx * StageCount + 1;
        // Named by its index, so each cell's path is its own.
        name = "UIStageCell_" + idx;

        for (int i = 0; i < StageCount; i++)
        {
            int stage = firstStage + i;
            int star;
            GameManager.Get.playerInfo.dictionaryStageClear.TryGetValue(stage, out star);

            Utility.GetComponent<Text>(stageButtons[i].transform, "Text").text = stage.ToString();
            Utility.GetComponent<Text>(stageButtons[i].transform, "Star").text = new string('★', star) + new string('☆', 3 - star);
            stageButtons[i].interactable = stage <= GameManager.Get.GroupLastIndex();
        }
    }

    void ClickStage(int stage)
    {
        UIFadeWidget.Instance.StartFadeInOut(() => { ScreenManager.Get().ScreenEnter(ScreenElement.ScreenStagePlay, stage); });
    }
}
