/*
 * Calls Form1's private text parsers directly and checks their results on unusual input:
 * transliteration, substring search, hex text decoding, USSD replies, caller ID lines and SMS
 * reads. Parsers that take a string and give an out result go through Out. Out returns the return
 * value and the out value together, so one Assert.Equal checks both.
 */
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>Form1's parsers, on the branches the jobs' tests do not take.</summary>
    public class ParserTests
    {
        /// <summary>
        /// Finds the private instance method by name and invokes it with the data and an empty
        /// slot. Reflection writes the out argument back into args[1] after the call, so the pair
        /// returned is { return value, out value }.
        /// </summary>
        private static object[] Out(App app, string method, string data)
        {
            object[] args = { data, null };
            object result = app.Ui(() => typeof(Form1).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(app.Form, args));
            return new[] { result, args[1] };
        }

        [Fact]
        public void Format_transliterates_cyrillic_and_keeps_the_rest()
        {
            using (App app = new App())
            {
                // Щ becomes Zch, Я becomes Ja, ж becomes zh and ь becomes a backquote.
                // Punctuation, spaces and the capital Ё pass through unchanged.
                Assert.Equal("Zchuka zhuk, Jazchik? Ёzh `", app.Call("transliterate", "Щука жук, Ящик? Ёж ь"));
            }
        }

        [Fact]
        public void FindInString_edges()
        {
            using (App app = new App())
            {
                // The second argument is sought within the first: two empty strings give false,
                // and a sought string longer than the text gives false.
                Assert.False((bool)app.Call("findInString", "", ""));
                Assert.True((bool)app.Call("findInString", "OK", "OK"));
                Assert.False((bool)app.Call("findInString", "OK", "OKAY"));
                Assert.True((bool)app.Call("findInString", "AB+CUSD:", "+CUSD:"));
                Assert.False((bool)app.Call("findInString", "+CUSD", "+CMTI"));
            }
        }

        [Fact]
        public void ConvertMessage_and_ussd_fall_back_to_the_raw_text()
        {
            using (App app = new App())
            {
                // Each character takes four hex digits: 0048 gives H and 0069 gives i. The
                // trailing 00 is not a whole group, yet the call still succeeds. By contrast, 004
                // (shorter than one group) and the non-hex G both fail with an empty result.
                Assert.Equal(new object[] { true, "Hi" }, Out(app, "convertMessage", "0048006900"));
                Assert.Equal(new object[] { false, "" }, Out(app, "convertMessage", "00G8"));
                Assert.Equal(new object[] { false, "" }, Out(app, "convertMessage", "004"));
                Assert.Equal(new object[] { true, "Balance 10" }, Out(app, "parseUSSDMessage", "+CUSD: 0,\"Balance 10\",15"));
                Assert.Equal(new object[] { false, "" }, Out(app, "parseUSSDMessage", "+CUSD: 2"));
            }
        }

        [Fact]
        public void ParseClip_and_parseSms_reject_what_is_incomplete()
        {
            using (App app = new App())
            {
                Assert.Equal(new object[] { true, "+7900" }, Out(app, "parseCLIP", "\r\n+CLIP: \"+7900\",145,\"\",0,\"\",0\r\n"));
                // A number whose closing quote never arrives is refused, and null input gives
                // false instead of throwing.
                Assert.False((bool)Out(app, "parseCLIP", "\r\n+CLIP: \"+7900")[0]);
                Assert.False((bool)Out(app, "parseCLIP", null)[0]);
                // The comma inside the text line survives, and the out array holds text, sender
                // and time stamp in that order.
                object[] sms = Out(app, "parseSMS", "+CMGR: \"REC READ\",\"+7900\",\"\",\"24/01/02,10:11:12+03\"\r\nTime: 10, ok\r\n\r\nOK\r\n");
                Assert.True((bool)sms[0]);
                Assert.Equal(new[] { "Time: 10, ok", "+7900", "24/01/02,10:11:12+03" }, (string[])sms[1]);
                Assert.False((bool)Out(app, "parseSMS", "+CMGR: \"REC READ\",\"+7900\",\"\",\"24/01/02,10:11:12+03\"\r\nno line end")[0]);
                Assert.False((bool)Out(app, "parseSMS", "+CMGR: \"REC READ\",\"+7900\",\"\",\"24/01/02,10:11:12+03\"\r\n")[0]);
            }
        }
    }
}
