// Formats the calls that the SDK stand-ins (TalkingData, Facebook) keep for tests to read.
using System.Collections.Generic;
using System.Linq;

static class SdkLog
{
    // "Call(arg, arg)"; a dictionary shows as {key=value, ...}, null as "null".
    public static string Line(string call, params object[] args)
    {
        return call + "(" + string.Join(", ", args.Select(Format)) + ")";
    }

    static string Format(object arg)
    {
        IDictionary<string, object> dict = arg as IDictionary<string, object>;
        if (dict != null)
        {
            return "{" + string.Join(", ", dict.Select(p => p.Key + "=" + Format(p.Value))) + "}";
        }
        return arg == null ? "null" : arg.ToString();
    }
}
