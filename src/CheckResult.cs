/// <summary>
/// Keeps one shared result string in static state: SetResult stores it, Reset empties it, and IsOk
/// and IsError test its prefix, okPrefix being computed once by Helpers.decrypt and upper-cased.
/// </summary>
public class CheckResult {

    public CheckResult() {
    }

    private static string okPrefix = Helpers.decrypt("73").ToUpper();
    private static string result = string.Empty;

    public static void Reset() {
        result = string.Empty;
    }

    public static void SetResult(string _result, string _token) {
        result = _result;
    }

    public static bool IsOk() {
        return result != null && result.StartsWith(okPrefix);
    }

    public static bool IsError() {
        return result != null && result.StartsWith("ERROR");
    }

    public static string GetResult() {
        return result;
    }
}
