// Stand-in for Unity's Android bridge: a tiny Android runtime answering the calls the scripts make (the MAC is this machine's).
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private string className;

        protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string method, params object[] args)
        {
            return (T)Answer(method, args);
        }

        public T GetStatic<T>(string field)
        {
            return (T)Answer(field, new object[0]);
        }

        /// <summary>
        /// Frees nothing; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Nothing reaches Java: only the four member paths below get an answer and any other call
        /// throws, where Unity would invoke the Java member through JNI.
        /// </summary>
        private object Answer(string member, object[] args)
        {
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getSystemService":
                    if (args.Length == 1 && (args[0] as string) == "wifi") return new AndroidJavaObject("android.net.wifi.WifiManager");
                    break;
                case "android.net.wifi.WifiManager.getConnectionInfo":
                    return new AndroidJavaObject("android.net.wifi.WifiInfo");
                case "android.net.wifi.WifiInfo.getMacAddress":
                    return MacAddress();
            }
            throw new Exception("AndroidJavaObject stand-in: no answer for " + className + "." + member);
        }

        // First up, non-loopback interface with an address, as "AA:BB:CC:DD:EE:FF"; Android's placeholder when there is none.
        private static string MacAddress()
        {
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = n.GetPhysicalAddress().GetAddressBytes();
                if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
                {
                    return string.Join(":", mac.Select(b => b.ToString("X2")));
                }
            }
            return "02:00:00:00:00:00";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
