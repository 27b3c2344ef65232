/*
 * Tests helper parts directly, without a session: tables loaded through ConfigDataT, sprite
 * lookup, FileUtils, collection extensions, BMGlyph kerning and trimming, and ObjectBase hook
 * forwarding. The nested config types are table rows whose static fileName names the table to
 * read. Recorder logs each hook with its time step so order and values can be checked together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class PartsTests
{
    public enum ItemKind { Coin, Skin }

    /// <summary>
    /// Row type whose cells are converted to each field's type, including the enum.
    /// </summary>
    public class ItemConfig : ConfigDataT<ItemConfig>
    {
        public static string fileName = "Config/ItemTable";
        public int id;
        public string name;
        public float price;
        public ItemKind kind;
    }

    /// <summary>
    /// Has no fileName, so its map stays empty.
    /// </summary>
    public class NoNameConfig : ConfigDataT<NoNameConfig>
    {
        public int id;
    }

    public class NoTableConfig : ConfigDataT<NoTableConfig>
    {
        /// <summary>
        /// Names a table that does not exist; its map is empty too.
        /// </summary>
        public static string fileName = "Config/NoSuchTable";
        public int id;
    }

    class Recorder : ObjectBase
    {
        public List<object> calls = new List<object>();
        protected override void OnInit()
        {
            calls.Add("init");
        }
        protected override void OnUpdate(float dt)
        {
            calls.Add("update");
            calls.Add(dt);
        }
        protected override void OnFixedUpdate(float dt)
        {
            calls.Add("fixed");
            calls.Add(dt);
        }
        protected override void OnLateUpdate(float dt)
        {
            calls.Add("late");
            calls.Add(dt);
        }
        protected override void OnDestroy()
        {
            calls.Add("destroy");
        }
    }

    [Fact]
    public void ConfigTableConvertsEachCell()
    {
        ItemConfig item = ItemConfig.dataMap[2];
        Assert.Equal(2, ItemConfig.dataMap.Count);
        // Row 2 reads back with every cell converted, kind as the Skin enum value.
        Assert.Equal((2, "Red Car", 12.5f, ItemKind.Skin), (item.id, item.name, item.price, item.kind));
    }

    [Fact]
    public void ConfigWithoutFileNameOrTableIsEmpty()
    {
        Assert.Empty(NoNameConfig.dataMap);
        Assert.Empty(NoTableConfig.dataMap);
    }

    [Fact]
    public void SpriteHolderGivesItsSpriteOrNull()
    {
        Assert.Equal("Coin", ObjectLoader.GetSpriteBySpriteHolder("Image/Shop/Coin").name);
        Assert.Null(ObjectLoader.GetSpriteBySpriteHolder("Image/Shop/None"));
    }

    [Fact]
    public void FileUtilsRoundTripsAndCopies()
    {
        // A fresh folder under the temp path, so the saves below must create a/b and c themselves.
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string text = Path.Combine(root, "a", "b", "t.txt");
        FileUtils.SaveText(text, "hi");
        FileUtils.SaveBytes(Path.Combine(root, "c", "d.bin"), new byte[] { 1, 2 });
        FileUtils.CreateOrWriteFile(Path.Combine(root, "w.txt"), "x");
        // The copy target ends in a slash, and the nested folders are copied across.
        FileUtils.CopyFolder(root, root + "_copy/");
        Assert.Equal("hi", FileUtils.LoadFile(text));
        Assert.Equal(new byte[] { 1, 2 }, FileUtils.LoadByteFromFile(root + "_copy/c/d.bin"));
        Assert.Equal("hi", FileUtils.LoadFile(root + "_copy/a/b/t.txt"));
        // CreateOrWriteFile ends the text with the platform newline.
        Assert.Equal("x" + Environment.NewLine, FileUtils.LoadFile(Path.Combine(root, "w.txt")));
        // Missing files give an empty string for text and null for bytes.
        Assert.Equal("", FileUtils.LoadFile(Path.Combine(root, "none")));
        Assert.Null(FileUtils.LoadByteFromFile(Path.Combine(root, "none")));
        Directory.Delete(root, true);
        Directory.Delete(root + "_copy", true);
    }

    [Fact]
    public void PackAndCount()
    {
        Assert.Equal("1,2,3", new List<int> { 1, 2, 3 }.PackList());
        Assert.Equal("", new List<int>().PackList());
        // Pairs are written as key,value and joined with |.
        Assert.Equal("1,a|2,b", new Dictionary<int, string> { { 1, "a" }, { 2, "b" } }.PackMap());
        Assert.Equal("", new Dictionary<int, string>().PackMap());
        Assert.Equal(3, "abc".Count());
        // A null sequence throws exactly Exception, since Assert.Throws rejects subtypes.
        Assert.Throws<Exception>(() => ((IEnumerable<int>)null).Count());
    }

    [Fact]
    public void GetValueOrDefaultCallsProviderOnlyWhenMissing()
    {
        IDictionary<int, string> map = new Dictionary<int, string> { { 1, "a" } };
        int calls = 0;
        Func<string> provider = () => { calls++; return "p"; };
        Assert.Equal("a", map.GetValueOrDefault(1, provider));
        Assert.Equal("p", map.GetValueOrDefault(2, provider));
        // The provider ran only for the missing key 2.
        Assert.Equal(1, calls);
        Assert.Equal("d", map.GetValueOrDefault(2, "d"));
        Assert.Null(map.GetValueOrDefault(2));
    }

    [Fact]
    public void GetOutOfRangeGivesDefaultOrNewInstance()
    {
        Assert.Equal(0, new int[] { 5 }.Get(1));
        Assert.Null(new List<string>().Get(0));
        // A missing dictionary key gives a new empty list, not null.
        Assert.Empty(new Dictionary<int, List<int>>().Get(7));
        Assert.Equal(5, new int[] { 5 }.Get(0));
    }

    [Fact]
    public void KerningPairsAreSetUpdatedAndRead()
    {
        BMGlyph glyph = new BMGlyph();
        Assert.Equal(0, glyph.GetKerning(65));
        glyph.SetKerning(65, -2);
        glyph.SetKerning(0, 4);
        glyph.SetKerning(65, -3);
        // Kerning is a flat list of id, amount pairs. Setting 65 again replaces its amount in
        // place, and the new id 0 is appended.
        Assert.Equal(new List<int> { 65, -3, 0, 4 }, glyph.kerning);
        Assert.Equal(-3, glyph.GetKerning(65));
        Assert.Equal(0, glyph.GetKerning(86));
        Assert.Equal(0, glyph.GetKerning(0));
    }

    [Fact]
    public void TrimCutsAllFourSides()
    {
        BMGlyph glyph = new BMGlyph { width = 10, height = 10 };
        // Trim takes xMin, yMin, xMax, yMax: width 8 - 2 = 6 and height 9 - 3 = 6. The amounts cut
        // from left and top become the offsets.
        glyph.Trim(2, 3, 8, 9);
        Assert.Equal((2, 3, 6, 6, 2, 3), (glyph.x, glyph.y, glyph.width, glyph.height, glyph.offsetX, glyph.offsetY));
    }

    [Fact]
    public void ObjectBaseForwardsToHooks()
    {
        Recorder r = new Recorder();
        r.Init();
        r.Update(0.5f);
        r.FixedUpdate(0.25f);
        r.LateUpdate(2f);
        r.Destroy();
        // Each public call reaches its hook once, in call order, with dt unchanged.
        Assert.Equal(new object[] { "init", "update", 0.5f, "fixed", 0.25f, "late", 2f, "destroy" }, r.calls);
    }
}
