// Stand-in for the LoopScrollRect UI package (UnityEngine.UI.LoopScrollRect): headless; every cell is built, none recycled.
namespace UnityEngine.UI
{
    public class LoopScrollRect : EventSystems.UIBehaviour
    {
        public int totalCount;
        // Resources path of the cell prefab.
        public string prefabName;
        // Parent of the cells.
        public Transform content;

        public void RefreshCells()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(content.GetChild(i).gameObject);
            }

            GameObject prefab = Resources.Load<GameObject>(prefabName);
            for (int i = 0; i < totalCount; i++)
            {
                GameObject cell = Object.Instantiate(prefab, content);
                cell.SendMessage("ScrollCellIndex", i);
            }
        }
    }
}
