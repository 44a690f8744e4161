/*
 * xUnit tests of the XUtils helpers: the item list built by DataInOutUni01, font size resources,
 * permission requests, enum attributes and XML serialization failures. Each test builds its own
 * inputs. The font size test sets Application.Current and then reads that app's resources.
 */
using System.Collections.ObjectModel;
using XUtils.Attributes;
using XUtils.Controls;
using XUtils.Resources;
using XUtils.XPlatform;
using XUtils.Xml;

namespace PicVidAskAns.Tests;

/// <summary>The shared helpers under src/XUtils that the pages rest on.</summary>
public class XUtilsTests
{
    [Fact]
    public void UpDateCopiesTheCallersItemsAndLeavesThemAsTheyAre()
    {
        // UpDate runs twice; the caller's collection must stay A, B, and Items must hold Cancel,
        // Separator and the two items with no duplicates.
        var items = new ObservableCollection<DataShowItemUni01> { new() { Name = "A" }, new() { Name = "B" } };
        var data = new DataInOutUni01 { ItemsToSelect = items };
        data.UpDate();
        data.UpDate();
        Assert.Equal(["A", "B"], items.Select(item => item.Name));
        Assert.Equal([DataShowItemUni01.EnItemType.Cancel, DataShowItemUni01.EnItemType.Separator, DataShowItemUni01.EnItemType.Item, DataShowItemUni01.EnItemType.Item],
            data.Items.Select(item => item.ItemType));
    }

    [Fact]
    public void FontSizeLeftUnchangedKeepsTheButtonHeightOnTheSizeSet()
    {
        var app = new Microsoft.Maui.Controls.Application();
        Microsoft.Maui.Controls.Application.Current = app;
        // The first call sets a custom size of 20, and the second passes None, so the text size
        // must stay 20 while the height uses 2: 20 × 1.06 × 2 = 42.4, compared to 3 decimals.
        FontSizeUtils.SetParams(FontSizeUtils.EnumTextSize.Custom, 20, double.MaxValue);
        FontSizeUtils.SetParams(FontSizeUtils.EnumTextSize.None, 0, 2);
        Assert.Equal(20.0, app.Resources["StyleResTextSizeV1"]);
        Assert.Equal(20 * 1.06f * 2, (double)app.Resources["StyleResButtonHeightV2"], 3);
    }

    [Fact]
    public async Task PermissionsGrantedEarlierAreReportedAsGranted()
    {
        const PermissionUtils.EnPermissions both = PermissionUtils.EnPermissions.ExtStorage | PermissionUtils.EnPermissions.BlueToothWhenInUse;
        // The first call asks for both flags; the second must then report both as already granted.
        await PermissionUtils.RequestPermissions(both);
        Assert.Equal(both, await PermissionUtils.RequestPermissions(both));
    }

    [Fact]
    public void GetAttributeFindsTheAttributeOfAnEnumValue()
    {
        // The ! assumes Small carries a DescriptionAttribute; without it the test fails on the
        // null.
        Assert.Equal("Malé", AttributesUtils.GetAttribute<DescriptionAttribute>(FontSizeUtils.EnumTextSize.Small)!.Name);
    }

    /// <summary>
    /// Value is typed object and holds Unknown, a type the serializer is not told about, so
    /// serializing Holder fails.
    /// </summary>
    public class Holder { public object Value { get; set; } = new Unknown(); }
    public class Unknown { }

    [Fact]
    public void AFailedSerializationIsReportedAndGivesNoPartialXml()
    {
        Assert.Equal(string.Empty, XmlSerialization03.ClassToXmlString(new Holder(), XmlSerialization03.EnFormatParams.Format));
        // GetTempFileName creates an empty file; the test expects InvalidOperationException from
        // the file path, while the string path returns an empty string.
        var file = Path.GetTempFileName();
        Assert.Throws<InvalidOperationException>(() => XmlSerialization03.ClassToXmlFile(file, new Holder()));
    }
}
