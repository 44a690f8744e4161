/*
 * Shows the items of dataInOut as a scrollable column of bordered rows, made from the three
 * templates handed to DatTmpSelCntViewListUni01: a separator bar, an info row and a selectable
 * data row. The caller assigns dataInOut and then calls Init, which rebuilds Items through UpDate
 * and binds the column to them. Tapping a data row writes the item's Value into ItemSelected, or
 * null when the item is a cancel row, and invokes OnChanged with that same dataInOut object.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace XUtils.Controls
{
    /// <summary>
    /// List of dataInOut.Items drawn through DatTmpSelCntViewListUni01; tapping an item or the cancel
    /// row sets ItemSelected (null for cancel) and calls dataInOut.OnChanged.
    /// </summary>
    public class CntViewListUni01 : ContentView
    {
        /// <summary>
        /// Must be assigned before Init; the rows read it only when tapped, so it can be set any
        /// time after construction.
        /// </summary>
        public DataInOutUni01 dataInOut = null!;

        private readonly VerticalStackLayout slItems = new();

        public CntViewListUni01()
        {
            BindableLayout.SetItemTemplateSelector(slItems, new DatTmpSelCntViewListUni01
            {
                ItemSeparatorTemplate = new DataTemplate(() => new BoxView { HeightRequest = 2, Color = Colors.Black }),
                ItemInfoTemplate = new DataTemplate(() => CreateRow(false)),
                ItemDataTemplate = new DataTemplate(() => CreateRow(true)),
            });
            Content = new ScrollView { Content = slItems };
        }

        public void Init()
        {
            dataInOut.UpDate();
            // UpDate rebuilds Items, so the source is set after it.
            BindableLayout.SetItemsSource(slItems, dataInOut.Items);
        }

        /// <summary>
        /// Info rows are italic and take no taps, while data rows are bold and tappable; the
        /// description line hides whenever DescriptionValid is false.
        /// </summary>
        private View CreateRow(bool selectable)
        {
            var name = new Label { FontAttributes = selectable ? FontAttributes.Bold : FontAttributes.Italic };
            name.SetBinding(Label.TextProperty, nameof(DataShowItemUni01.Name));
            var description = new Label();
            description.SetBinding(Label.TextProperty, nameof(DataShowItemUni01.Description));
            description.SetBinding(IsVisibleProperty, nameof(DataShowItemUni01.DescriptionValid));
            var row = new VerticalStackLayout { Padding = new Thickness(5), Children = { name, description } };
            row.SetBinding(BackgroundColorProperty, nameof(DataShowItemUni01.Background));
            if (selectable)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    var item = (DataShowItemUni01)row.BindingContext;
                    dataInOut.ItemSelected = item.ItemType == DataShowItemUni01.EnItemType.Cancel ? null : item.Value;
                    dataInOut.OnChanged?.Invoke(dataInOut);
                };
                row.GestureRecognizers.Add(tap);
            }
            return new Border { Margin = new Thickness(2), Content = row };
        }
    }
}
