/*
 * Holds one list-selection exchange: ItemsToSelect is the source of choices, UpDate rebuilds Items
 * from it as DataShowItemUni01 rows led by a cancel row and a separator, and OnChanged is the
 * callback a picker invokes with this object. DataShowItemUni01 is one displayed row, and its
 * ItemType sets its kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.Maui.Graphics;

using XUtils.Attributes;
using XUtils.Extensions;

namespace XUtils.Controls
{
    public class DataInOutUni01
    {
        public delegate void DelegateOnChanged(DataInOutUni01 data);
        /// <summary>
        /// A public field, so a picker page can swap in its own handler and restore this one later.
        /// </summary>
        public DelegateOnChanged? OnChanged;
        public string? Text { get; set; }
        public object? ItemsToSelect { get; set; }
        public object? ItemSelected { get; set; }
        
        public ObservableCollection<DataShowItemUni01> Items = new ObservableCollection<DataShowItemUni01>();

        public void UpDate()
        {
            Items.Clear();
            if (ItemsToSelect == null)
            {
                return;
            }
            // Types are matched exactly with GetType, so a subclass or any other collection falls
            // through to the enum branch, where Enum.GetValues throws ArgumentException for
            // non-enum types.
            if (ItemsToSelect.GetType() == typeof(string[]))
            {
                foreach (string s in (string[])ItemsToSelect)
                {
                    Items.Add(new DataShowItemUni01() { Value = s, Name = s });
                }
            }
            else if (ItemsToSelect.GetType() == typeof(List<string>))
            {
                foreach (string s in (List<string>)ItemsToSelect)
                {
                    Items.Add(new DataShowItemUni01() { Value = s, Name = s });
                }
            }
            else if (ItemsToSelect.GetType() == typeof(ObservableCollection<string>))
            {
                foreach (string s in (ObservableCollection<string>)ItemsToSelect)
                {
                    Items.Add(new DataShowItemUni01() { Value = s, Name = s });
                }
            }
            else if (ItemsToSelect.GetType() == typeof(List<DataShowItemUni01>))
            {
                // Rows given by the caller are added as the same instances, keeping their
                // ItemType, Value and Background.
                foreach (DataShowItemUni01 item in (List<DataShowItemUni01>)ItemsToSelect)
                {
                    Items.Add(item);
                }
            }
            else if (ItemsToSelect.GetType() == typeof(ObservableCollection<DataShowItemUni01>))
            {
                // The items are copied, so the cancel and separator inserts below leave the
                // caller's collection as it is.
                foreach (DataShowItemUni01 item in (ObservableCollection<DataShowItemUni01>)ItemsToSelect)
                {
                    Items.Add(item);
                }
            }
            else
            {
                // For an enum, every defined value becomes a row; a value whose description
                // attribute has Enable false is left out, and one without the attribute shows its
                // ToString name with an empty description, so a plain value Red gives Name "Red"
                // with the enum value as Value.
                foreach (var item in Enum.GetValues(ItemsToSelect.GetType()))
                {
                    DescriptionAttribute? descriptionAttribute = item.GetDescriptionAttribute();
                    if (descriptionAttribute is null || descriptionAttribute.Enable)
                    {
                        Items.Add(new DataShowItemUni01() { Value = item, Name = descriptionAttribute is not null ? descriptionAttribute.Name : item.ToString(), Description = descriptionAttribute is not null ? descriptionAttribute.Description : "" });
                    }

                }
            }
            // The check keeps a list whose first item is already a cancel entry from getting a
            // second one on top.
            if (Items.Count == 0 || (Items[0].ItemType != DataShowItemUni01.EnItemType.Cancel))
            {
                // The cancel row carries no Value, so a handler can tell it apart by ItemType.
                Items.Insert(0, new DataShowItemUni01() { Name = "[Zrušit výběr / Zpět]", ItemType = DataShowItemUni01.EnItemType.Cancel });
                Items.Insert(1, new DataShowItemUni01() { ItemType = DataShowItemUni01.EnItemType.Separator });
            }
        }


    }
    public class DataShowItemUni01
    {
        public enum EnItemType { None, Item, Cancel, Info, Separator, All }
        /// <summary>
        /// Rows built without an ItemType count as ordinary selectable items.
        /// </summary>
        public EnItemType ItemType { get; set; } = EnItemType.Item;
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? Note { get; set; }
        public string? ToolTip { get; set; }
        /// <summary>
        /// False for null, empty or whitespace-only text.
        /// </summary>
        public bool DescriptionValid { get => !String.IsNullOrWhiteSpace(Description); }
        public bool NoteValid { get => !String.IsNullOrWhiteSpace(Note); }
        public Color Background { get; set; } = Colors.LightGrey;
        public object? Value { get; set; }
        public object? Tag { get; set; }
    }
}
