/*
 * Builds the service endpoints by appending each service name to one base address, read once when
 * the class is first used, from WEBSERVICES_URL or a local default.
 */
using System;

public static class WebServices
{
    public static string baseURL = ReadBaseURL();

    public const string _encrypt_Key = "standin-key";

    public static string _checkversionService_URL { get { return baseURL + "checkVersion"; } }
    public static string _getLicense_URL { get { return baseURL + "getLicense"; } }
    public static string _communication { get { return baseURL + "communication"; } }

    static string ReadBaseURL()
    {
        string url = Environment.GetEnvironmentVariable("WEBSERVICES_URL");
        if (string.IsNullOrEmpty(url))
            url = "http://localhost:8095/";
        // The slash is added only when absent, so each service name lands after exactly one
        // separator.
        return url.EndsWith("/") ? url : url + "/";
    }
}
