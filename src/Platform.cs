/*
 * Sorts the Unity runtime platform into five categories; type maps Application.platform afresh on
 * every read, and AR and PC are yes-or-no tests on that mapping.
 */
using UnityEngine;

public static class Platform
{
    public enum Type { ANDROID, IOS, PC, METRO, OTHER }

    public static Type type
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return Type.ANDROID;
                case RuntimePlatform.IPhonePlayer: return Type.IOS;
                // Players and editors alike count as PC, so play mode in a desktop editor also
                // reports PC.
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxPlayer:
                case RuntimePlatform.LinuxEditor: return Type.PC;
                case RuntimePlatform.WSAPlayerX86:
                case RuntimePlatform.WSAPlayerX64:
                case RuntimePlatform.WSAPlayerARM: return Type.METRO;
                // Any platform without a case above gives OTHER.
                default: return Type.OTHER;
            }
        }
    }

    public static bool AR()
    {
        return type == Type.ANDROID || type == Type.IOS;
    }

    public static bool PC()
    {
        return type == Type.PC;
    }
}
