/*
 * A popup that shows one item's icon and localized name, taken from the item table for the item
 * type in show argument 1.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem;

public class UIMessageIcon : UIPopup
{
    public Button clostButton;
    public Image IconImage;
    public Text IconName;
    protected db.ItemType _ItemType;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnBack()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // A null argument keeps the item type from the previous show, or the enum default on the
        // first show.
        if (args[1] != null)
        {
            _ItemType = (db.ItemType)args[1];
        }

        db.DB_Item dB_Item =  TableItem.Get.GetItem(_ItemType);
        IconImage.sprite = ResourceLoader.Get.GetLoadResourcesImage(dB_Item.iconName);
        IconName.text = TableText.Get.GetUIText(dB_Item.textID);
    }
}
