/*
 * Two coroutines post a form to server PHP pages and store the trimmed reply, or "ERROR: " plus
 * the request error, in a static result string. A caller runs a coroutine and then reads
 * sCheckVersionResult or sLoginResult, which each stay empty until that request completes.
 */
using System;
using System.Collections;
using UnityEngine;
 
public class LoginService
{
	public static string OK = "OK";
	public static string NOK = "NOK";
    public static string sCheckVersionResult = string.Empty;
    public static string sLoginResult = string.Empty;
 
    public static IEnumerator CheckVersion()
    {
        LoginService.sCheckVersionResult = string.Empty;
        string URL = Constants.cURLPrefix + "/php/checkversion.php";
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("version", "Alpha");
        wwwForm.AddField("number", "1");
        WWW www = new WWW(URL, wwwForm);
        yield return www;
        if (www.error != null)
            LoginService.sCheckVersionResult = "ERROR: " + www.error;
        else
            LoginService.sCheckVersionResult = www.text.Trim();
    }
 
    public static IEnumerator Login(string name, string password)
    {
        LoginService.sLoginResult = string.Empty;
        string URL = Constants.cURLPrefix + "/php/checklogin.php";
        WWWForm wwwForm = new WWWForm();
        // The user name is lowercased before sending, and the password is sent as given.
        wwwForm.AddField("username", name.ToLower());
        wwwForm.AddField("password", password);
        WWW www = new WWW(URL, wwwForm);
        yield return www;
        if (www.error != null)
            LoginService.sLoginResult = "ERROR: " + www.error;
        else
            LoginService.sLoginResult = www.text.Trim();
    }
}
