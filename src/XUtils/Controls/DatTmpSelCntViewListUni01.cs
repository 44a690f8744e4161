/*
 * Maps each row of a selection list to one of three templates by its DataShowItemUni01 item type.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Linq;

namespace XUtils.Controls
{
    public class DatTmpSelCntViewListUni01 : DataTemplateSelector
    {
        /// <summary>
        /// Each template is set by the user of the selector; an unset one is returned as null for
        /// its rows.
        /// </summary>
        public DataTemplate ItemSeparatorTemplate { get; set; }
        public DataTemplate ItemInfoTemplate { get; set; }
        public DataTemplate ItemDataTemplate { get; set; }

        /// <summary>
        /// Cancel and All rows reuse the data template, so they look like ordinary items; a None
        /// row or any object of another type yields null.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DataShowItemUni01 && ((DataShowItemUni01)item).ItemType == DataShowItemUni01.EnItemType.Separator)
            {
                return ItemSeparatorTemplate;
            }
            if (item is DataShowItemUni01 && ((DataShowItemUni01)item).ItemType == DataShowItemUni01.EnItemType.Info)
            {
                return ItemInfoTemplate;
            }
            if (item is DataShowItemUni01 && ((DataShowItemUni01)item).ItemType == DataShowItemUni01.EnItemType.Item)
            {
                return ItemDataTemplate;
            }
            if (item is DataShowItemUni01 && ((DataShowItemUni01)item).ItemType == DataShowItemUni01.EnItemType.Cancel)
            {
                return ItemDataTemplate;
            }
            if (item is DataShowItemUni01 && ((DataShowItemUni01)item).ItemType == DataShowItemUni01.EnItemType.All)
            {
                return ItemDataTemplate;
            }
            return null;
        }
    }
}
