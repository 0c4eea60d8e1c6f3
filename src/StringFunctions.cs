/*
 * Returns the lowercase hex MD5 of a string's UTF-8 bytes, 32 characters long.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class StringFunctions
{
    public static string Md5Sum(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }
}
