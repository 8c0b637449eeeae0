/*
 * The tests pin exact results of the fixed-point type, whose RawValue is the value times 100, and
 * of the helpers built on it. Every case is a worked number, so a change in rounding or truncation
 * fails a specific line. F, V2 and V3 build values from decimal text or whole numbers, which keeps
 * float rounding out of the inputs.
 */
using System;
using System.IO;
using System.Xml;
using epoch;
using Xunit;

// The first commit's small helpers: fixed-point maths, the circle sweep, the rotation matrix, the JSON
// tokenizer, the string cipher and the XML loader.
public class UtilTests
{
    /// <summary>
    /// Parsing drops digits past the hundredths, as the test reading 0.125 as 12 shows.
    /// </summary>
    static FixedPoint F(string s) { return FixedPoint.Parse(s); }
    static Vector2F V2(string x, string y) { return new Vector2F { x = F(x), y = F(y) }; }
    static Vector3F V3(int x, int y, int z) { return new Vector3F { x = FixedPoint.From(x), y = FixedPoint.From(y), z = FixedPoint.From(z) }; }

    [Fact]
    public void FloatsRoundToTheNearestHundredthWithTiesToEven()
    {
        // The floats scale to 123.4 → 123 and -123.6 → -124. Both 0.125 and 0.375 are exact in
        // binary, so 12.5 → 12 and 37.5 → 38 are true ties, each sent to the even neighbour.
        Assert.Equal(123, new FixedPoint(1.234f).RawValue);
        Assert.Equal(-124, new FixedPoint(-1.236f).RawValue);
        Assert.Equal(12, new FixedPoint(0.125f).RawValue);
        Assert.Equal(38, new FixedPoint(0.375f).RawValue);
    }

    [Fact]
    public void ArithmeticAndIntegerHelpersTruncateOrRoundAsStated()
    {
        // 1/3 keeps 0.33 because division truncates. 1.5 × 2 gives exactly 3.00.
        Assert.Equal("0.33", (F("1.00") / F("3.00")).ToString());
        Assert.Equal("3.00", (F("1.50") * F("2.00")).ToString());
        // ToInt truncates toward zero, so -1.50 gives -1.
        Assert.Equal(-1, F("-1.50").ToInt());
        // CeilToInt rounds up: 1.01 gives 2, a whole 1.00 stays 1, and -1.50 goes up to -1.
        Assert.Equal(2, Mathi.CeilToInt(F("1.01")));
        Assert.Equal(1, Mathi.CeilToInt(F("1.00")));
        Assert.Equal(-1, Mathi.CeilToInt(F("-1.00")));
        Assert.Equal(-1, Mathi.CeilToInt(F("-1.50")));
        // 7 × 15 / 100 = 1.05, which is rounded up to 2.
        Assert.Equal(2, Mathi.PercentCeil(7, 15));
        // The result is the nearest multiple of 5: 17 is 2 above 15 and 18 is 2 below 20.
        Assert.Equal(15, Mathi.Round(17, 5));
        Assert.Equal(20, Mathi.Round(18, 5));
    }

    [Fact]
    public void ParseReadsHundredthsAndToStringKeepsTheSignBelowOne()
    {
        // The sign must survive a zero integer part, as in -0.25 → -25. A single fraction digit is
        // read as tenths, so "1.5" gives 150.
        Assert.Equal(-25, F("-0.25").RawValue);
        Assert.Equal(-125, F("-1.25").RawValue);
        Assert.Equal(300, F("3").RawValue);
        Assert.Equal(150, F("1.5").RawValue);
        Assert.Equal(-50, F("-0.5").RawValue);
        Assert.Equal(12, F("0.125").RawValue);
        // Raw -5 has integer part 0, yet the text must still carry the minus sign.
        Assert.Equal("-0.05", FixedPoint.FromRawValue(-5).ToString());
    }

    [Fact]
    public void SqrtReturnsTheFloorInHundredths()
    {
        // The integer root is floored, so √20000 = 141.42 gives 141. 65535² is just under 2^32,
        // which checks the top of the unsigned range. On a FixedPoint, raw 200 (2.00) gives raw
        // 141, that is 1.41.
        Assert.Equal(141u, Mathi.Sqrt(20000u));
        Assert.Equal(65535u, Mathi.Sqrt(65535u * 65535u));
        Assert.Equal(141, Mathi.Sqrt(F("2.00")).RawValue);
        Assert.Equal(150, Mathi.Sqrt(F("2.25")).RawValue);
        Assert.Equal(141, F("2.00").SquareRoot().RawValue);
    }

    [Fact]
    public void SinAndCosTablesHoldRoundedHundredthsAndWrapAnyAngle()
    {
        // The range covers two full turns each way, so every angle must wrap onto the tables. The
        // reference value is the double result times 100, rounded.
        for (int d = -720; d < 720; d++)
        {
            double r = d * Math.PI / 180;
            Assert.Equal((int)Math.Round(Math.Sin(r) * 100), Mathi.sin(d).RawValue);
            Assert.Equal((int)Math.Round(Math.Cos(r) * 100), Mathi.cos(d).RawValue);
        }
    }

    [Fact]
    public void AcosGivesWholeDegreesRoundedDownAndClampsOutsideOne()
    {
        for (int raw = -99; raw < 100; raw++)
        {
            // The 1e-9 nudge keeps a whole-degree answer that comes out a hair below it in doubles
            // from being floored one degree too low.
            Assert.Equal((int)Math.Floor(Math.Acos(raw / 100.0) * 180 / Math.PI + 1e-9), Mathi.acosDegree(FixedPoint.FromRawValue(raw)));
        }
        // -2.00 lies outside [-1, 1] and clamps to 180.
        Assert.Equal(180, Mathi.acosDegree(F("-2.00")));
        Assert.Equal(0, Mathi.acosDegree(F("1.00")));
    }

    [Fact]
    public void CircleCastHitsAlongTheClampedSweepAndTouchingCounts()
    {
        // The direction is not normalized: length 2 times distance 5 sweeps to x = 10, and a
        // target at x = 11 touches at the radius sum of 1. The target at y = 1.00 touches and 1.01
        // misses. One at x = -1.01 lies behind the start, more than 1 away, and misses.
        Vector2F dir = V2("2.00", "0");
        Assert.True(Physicsi.CircleCast(V2("0", "0"), F("0.50"), dir, F("5.00"), V2("5.00", "1.00"), F("0.50")));
        Assert.False(Physicsi.CircleCast(V2("0", "0"), F("0.50"), dir, F("5.00"), V2("5.00", "1.01"), F("0.50")));
        Assert.True(Physicsi.CircleCast(V2("0", "0"), F("0.50"), dir, F("5.00"), V2("11.00", "0"), F("0.50")));
        Assert.False(Physicsi.CircleCast(V2("0", "0"), F("0.50"), dir, F("5.00"), V2("-1.01", "0"), F("0.50")));
    }

    [Fact]
    public void AxisAngleRotatesRightHandedAndTheTransposeTurnsBack()
    {
        Matrix3x3F m = new Matrix3x3F();
        // A 90° turn about x carries (0, 2, 0) to (0, 0, 2). The transpose undoes it.
        m.SetAxisAngle(V3(1, 0, 0), 90);
        Vector3F turned = m.MultiplyVector3(V3(0, 2, 0));
        Assert.Equal((F("0"), F("0"), F("2.00")), (turned.x, turned.y, turned.z));
        Vector3F back = m.InverseOrthonormal().MultiplyVector3(turned);
        Assert.Equal((F("0"), F("2.00"), F("0")), (back.x, back.y, back.z));
    }

    [Fact]
    public void JsonNestedObjectsAndArraysBuildATree()
    {
        JSONparser.KVList root = JSONparser.Parse("{\"stage\": {\"id\": 12, \"cells\": [{\"t\": \"a\"}, {\"t\": \"caf\\u00e9\"}]}, \"ids\": [3, \"x\"], \"note\": \"\", \"ok\": true}");
        JSONparser.KVList obj = (JSONparser.KVList)root.list[0].value;
        JSONparser.KVList stage = (JSONparser.KVList)obj.list[0].value;
        JSONparser.KVList cells = (JSONparser.KVList)stage.list[1].value;
        Assert.Equal(("stage", "id", "12", "cells", 2), (obj.list[0].key, stage.list[0].key, stage.list[0].value, stage.list[1].key, cells.list.Count));
        Assert.Equal("café", ((JSONparser.KVList)cells.list[1].value).list[0].value);
        JSONparser.KVList ids = (JSONparser.KVList)obj.list[1].value;
        Assert.Equal(("ids", 2, (object)"3", (object)"x"), (obj.list[1].key, ids.list.Count, ids.list[0].value, ids.list[1].value));
        Assert.Equal(("note", (object)"", "ok", (object)"true"), (obj.list[2].key, obj.list[2].value, obj.list[3].key, obj.list[3].value));
    }

    [Fact]
    public void JsonParseReturnsFalseWhenOpenersAndClosersDoNotMatch()
    {
        // The delegate ignores every token, so only the returned bool is under test.
        JSONparser.ParsedTokenDelegate none = (depth, key, value, args) => { };
        Assert.True(JSONparser.Parse("[{\"a\": {\"b\": 1}}]", none));
        // This case lacks one closing brace, and the next has one extra.
        Assert.False(JSONparser.Parse("{\"a\": {\"b\": 1}", none));
        Assert.False(JSONparser.Parse("{\"a\": 1}}", none));
    }

    [Fact]
    public void EncryptedTextDecryptsBackWithTheSameKey()
    {
        string key = "0123456789abcdef0123456789abcdef";
        string text = "A sample line, 샘플 텍스트, longer than one block.";
        // The text mixes multibyte characters and runs past one block. Empty input must give an
        // empty string.
        string sealedText = Utility.Encrypt(text, key);
        Assert.NotEqual(text, sealedText);
        Assert.Equal(text, Utility.Decrypt(sealedText, key));
        Assert.Equal(string.Empty, Utility.Encrypt(string.Empty, key));
    }

    [Fact]
    public void XmlFileLoadsItsRootAndAFailedLoadLeavesNoOldRoot()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "<StageMap>\n  <StageLine width_1=\"3\" width_2=\"0\"/>\n</StageMap>");
        XmlParser parser = new XmlParser();
        Assert.True(parser.CreateXml(path));
        // The file is deleted before the root is read, so the tree must already be in memory.
        File.Delete(path);
        Assert.Equal("3", ((XmlElement)parser.root.SelectSingleNode("StageLine")).GetAttribute("width_1"));
        // After malformed input throws, root must be null rather than the earlier tree.
        Assert.ThrowsAny<XmlException>(() => parser.CreateXmlByString("<StageMap><StageLine>"));
        Assert.Null(parser.root);
    }
}
