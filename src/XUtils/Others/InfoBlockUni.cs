/*
 * Turns InfoBlockUniData blocks into MAUI views and places them in a given StackLayout. Each block
 * becomes a Frame holding a StackLayout with a bold centred header, a thin black rule and a
 * two-column Grid. Each of the block's items adds one auto-height row to that Grid, and how the
 * item fills its row depends on its ShowType and, for centred rows, its ValueType. All frames are
 * built first and only then put into the target layout, either before its existing children or
 * after them.
 */
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace XUtils.Others
{
    /// <summary>
    /// Zobrazení nějakých datových/sumárních údajů v aplikaci.
    /// </summary>
    class InfoBlockUni
    {
        /// <summary>
        /// Zobrazení bloku s informacemi: radek nebo střed.
        /// </summary>
        /// <param name="fromStart">bloky budou zobrazeny od začátku (place holder)</param>
        /// <param name="sl">SrackLayout</param>
        /// <param name="datas">bloky</param>
        public static void ShowInfoBlock(bool fromStart, StackLayout sl, params InfoBlockUniData[] datas)
        {
            // Frames are gathered here so that all blocks can be placed in one pass at the end, in
            // the same order as datas.
            List<Frame> frames = [];
            foreach (var block in datas)
            {
                StackLayout? stackLayout = new StackLayout { Margin = new Thickness(0), Padding = new Thickness(0) };
                stackLayout.Add(new Label { Text = block.Header, HorizontalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold });
                stackLayout.Add(new Microsoft.Maui.Controls.Shapes.Rectangle { HeightRequest = 2, Fill = Brush.Black, HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(5, 0, 5, 0) });
                var gridOne = new Grid();

                gridOne.ColumnDefinitions.Add(new ColumnDefinition());
                gridOne.ColumnDefinitions.Add(new ColumnDefinition());
                View nameView = null;
                View valueView = null;
                foreach (var item in block.Items)
                {
                    nameView = null;
                    valueView = null;
                    // Every item adds exactly one row, and the code below addresses that row as
                    // RowDefinitions.Count - 1: for the third item Count is 3, so its views go
                    // into row 2.
                    gridOne.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
                    // Table rows put the name, with a colon added, right-aligned in column 0 and
                    // the value left-aligned in column 1, so names line up against values;
                    // ValueType is not read here, so the value is always a plain Label.
                    if (item.ShowType == InfoBlockUniItem.EnShowType.Table)
                    {
                        nameView = new Label { Text = item.Name + ":", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold, Margin = new Thickness(0, 2, 0, 2) };
                        gridOne.Children.Add(nameView);
                        Grid.SetColumn(nameView, 0); Grid.SetRow(nameView, gridOne.RowDefinitions.Count - 1);
                        valueView = new Label { Text = item.Value, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 2, 0, 2) };
                        gridOne.Children.Add(valueView);
                        Grid.SetColumn(valueView, 1); Grid.SetRow(valueView, gridOne.RowDefinitions.Count - 1);
                    }
                    // Center rows put name and value side by side in a horizontal StackLayout that
                    // is centred and spans both columns.
                    if (item.ShowType == InfoBlockUniItem.EnShowType.Center)
                    {
                        var slRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                        nameView = new Label { Text = item.Name + ":", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold, Margin = new Thickness(0, 2, 0, 2) };
                        slRow.Children.Add(nameView);
                        if (item.ValueType == InfoBlockUniItem.EnValueType.Text)
                        {
                            valueView = new Label { Text = item.Value, Margin = new Thickness(10, 2, 0, 2), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                            slRow.Children.Add(valueView);
                        }
                        if (item.ValueType == InfoBlockUniItem.EnValueType.Link)
                        {
                            // Value is used both as the shown text and as the Url of the link
                            // label.
                            valueView = new XUtils.Controls.HyperlinkLabel { Text = item.Value, Url = item.Value, Margin = new Thickness(10, 2, 0, 2), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                            slRow.Children.Add(valueView);
                        }
                        gridOne.Children.Add(slRow);
                        Grid.SetColumn(slRow, 0); Grid.SetColumnSpan(slRow, 2); Grid.SetRow(slRow, gridOne.RowDefinitions.Count - 1);
                    }
                }
                stackLayout.Children.Add(gridOne);

                var frame = new Frame { BorderColor = Colors.Black, Margin = new Thickness(5), Padding = new Thickness(5), BackgroundColor = Colors.Transparent, Content = stackLayout };
                frames.Add(frame);
            }
            // With no blocks nothing is added and sl stays unchanged.
            if (frames != null && frames.Count > 0)
            {
                if (fromStart)
                {
                    int a;
                    // Inserting at index 0 from the last frame to the first keeps the blocks'
                    // order: for A, B, C the inserts are C, then B, then A, giving A, B, C ahead
                    // of the children already in sl.
                    for (a = frames.Count; --a >= 0;)
                    {
                        sl.Insert(0, frames[a]);
                    }
                }
                else
                {
                    foreach (var tmpFrame in frames)
                    {
                        sl.Add(tmpFrame);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Data of the info block
    /// </summary>
    class InfoBlockUniData
    {
        /// <summary>
        /// Header text of data box
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// Itmes of info
        /// </summary>
        public List<InfoBlockUniItem> Items { get; set; } = new List<InfoBlockUniItem>();
    }

    /// <summary>
    /// One named value in a block; ShowType chooses the row layout, and ValueType, read only for
    /// Center rows, chooses between a plain label and a hyperlink label.
    /// </summary>
    class InfoBlockUniItem
    {
        public enum EnShowType
        {
            Table,
            Center,
        }
        public enum EnValueType
        {
            Text,
            Link,
        }

        /// <summary>
        /// Name / header
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Value to set
        /// </summary>
        public string Value { get; set; }

        public EnShowType ShowType { get; set; }
        public EnValueType ValueType { get; set; }
    }
}
