/*
 * Checks the static helpers with in-memory inputs: week numbers, and the MultiStore list of
 * hashtables with its search key. It also checks conversions of a boxed DateTime, path edits, file
 * signatures and the document-code parser with its formatting, formula and RTF steps. None of
 * these tests call Host.Reset. The signature test writes to the system temp folder and deletes its
 * file at the end.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using GARLATOR;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The store, date, file and text helpers.</summary>
    public class HelperTests
    {
        [Fact]
        public void Weeks_AreSwedishWeekNumbers()
        {
            // Weeks follow ISO 8601: they start on Monday and week 1 holds the year's first
            // Thursday, so days before that belong to the previous year's last week.
            Assert.Equal(53, Date.GetWeekNum(new DateTime(2021, 1, 1))); // a Friday
            Assert.Equal(1, Date.GetWeekNum(new DateTime(2021, 1, 8)));
            // The reverse case: a Monday late in December already belongs to week 1 of the next
            // year, because that week holds the next year's first Thursday.
            Assert.Equal(1, Date.GetWeekNum(new DateTime(2024, 12, 30)));
        }

        [Fact]
        public void MultiStore_FindsRowsAfterRemoveAndSortsAndSetsAllMembersTwice()
        {
            MultiStore ms = new MultiStore();
            ms.SetSearchKey("id");
            foreach (string row in new[] { "c1", "a2", "b1", "d1" })
                ms.Add(new Hashtable { { "id", row.Substring(0, 1) }, { "n", row.Substring(1) } });
            // After c is removed the ids are a, b, d, so Find must use the current positions: b is
            // at 1.
            ms.Remove(0);
            Assert.Equal(1, ms.Find("b"));
            // Sorting by n gives b1, d1, a2. The expected order keeps b before d for the equal n,
            // and Find then locates a at its new place.
            ms.SortUniqueValues("n");
            Assert.Equal(new[] { "b", "d", "a" }, Enumerable.Range(0, ms.Count).Select(i => ms.GetValue(i, "id")));
            Assert.Equal(2, ms.Find("a"));
            // Sorting by id gives a, b, d, so d moves to index 2.
            ms.SortValues(new[] { "id" });
            Assert.Equal(2, ms.Find("d"));
            ms.SetAllMembers("x", "1");
            // Setting the same member a second time must overwrite the first value, not fail on a
            // duplicate key.
            ms.SetAllMembers("x", "2");
            Assert.Equal("2", ms.GetValue(0, "x"));
        }

        [Fact]
        public void DateValues_KeepTheTimeAndConvertToNumbers()
        {
            object dt = new DateTime(2026, 12, 14, 10, 30, 0);
            Assert.Contains("10:30", dt.GetSafeString());
            // The integer conversions drop the time of day and give the same day number as
            // GetDateValue does for the date alone.
            Assert.Equal(Date.GetDateValue("2026-12-14"), dt.GetSafeInt());
            Assert.Equal(Date.GetDateValue("2026-12-14"), dt.GetSafelong());
            // The double keeps the time as a fraction of a day: 10:30 is 10.5 hours, and 10.5 / 24
            // = 0.4375, checked to six decimals.
            Assert.Equal(Date.GetDateValue("2026-12-14") + 0.4375, dt.GetSafeDouble(), 6);
        }

        [Fact]
        public void Paths_KeepTheFirstCharacterAndGetASeparator()
        {
            // Only the leading separator is removed; the first letter of the path stays.
            Assert.Equal("tmp/a", "/tmp/a".GetFullPathWithoutRoot());
            string path = "/tmp/a/gammal.txt";
            // The name after the last separator is swapped, and the folder with its separator is
            // kept.
            StrFunc.ReplaceFileName(ref path, "ny.txt");
            Assert.Equal("/tmp/a/ny.txt", path);
        }

        [Fact]
        public void FileSignatures_JpegPngAndTiff()
        {
            string path = Path.Combine(Path.GetTempPath(), "signatur.bin");
            // Each case writes eight bytes that the function must recognise from the start of the
            // file; the same file is reused for all three.
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, 0x4A, 0x46 });
            Assert.Equal("JPG", FileFunc.GetFileContentSignature(path));
            File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Assert.Equal("PNG", FileFunc.GetFileContentSignature(path));
            File.WriteAllBytes(path, new byte[] { 0x49, 0x49, 0x2A, 0, 8, 0, 0, 0 });
            Assert.Equal("TIF", FileFunc.GetFileContentSignature(path));
            File.Delete(path);
        }

        [Fact]
        public void DocCodes_UnclosedMarkersSpecialsFormatsAndFormulas()
        {
            // The unclosed [saknas has no end marker and is ignored. Codes come back wrapped in
            // angle brackets whatever markers the first argument gives.
            Assert.Equal(new[] { "<namn>" }, StrFunc.GetDocCodes("[]", "a [namn] b [saknas").Keys.Cast<string>());
            Assert.Equal(new[] { "<namn>" }, StrFunc.GetDocCodesArr("[]", "a [namn] b [saknas"));

            Hashtable map = new Hashtable { { "<rubrik;Min rubrik>", "" } };
            // A code with text after a semicolon is split, so the bare code gets that text as its
            // value.
            StrFunc.DocCodeAdjustSpecialsEx(map);
            Assert.Equal("Min rubrik", map["<rubrik>"]);

            string text = "abc";
            // The format trims more characters than the text holds, and the result is an empty
            // string from either side rather than an error.
            StrFunc.DocCodeFormatStrings(ref text, "trimleft05tkn");
            Assert.Equal("", text);
            text = "abc";
            StrFunc.DocCodeFormatStrings(ref text, "trimright05tkn");
            Assert.Equal("", text);

            string result;
            // The part after the semicolon asks for zero decimals, so 2*3 prints as 6.
            StrFunc.MathEvaluateFuncLight("2*3;0Decimal", out result);
            Assert.Equal("6", result);
            // The keys are put into the formula: 10 becomes 15 and 1 becomes 7, giving 22.
            // Replacing 1 inside 10 would give 70+7 instead, so whole keys must be matched.
            new Hashtable { { "1", "7" }, { "10", "15" } }.CalculateDocCodeString("10+1", out result);
            Assert.Equal("22", result);

            string rtf = @"G\'e5";
            // The RTF hex escape is replaced by the character it encodes, as the expected text
            // shows.
            StrFunc.RTF_ConvertToASCII(ref rtf);
            Assert.Equal("Gå", rtf);
        }
    }
}
