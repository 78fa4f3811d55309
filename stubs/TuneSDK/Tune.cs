// Stands in for the Tune attribution SDK (a tracking service): nothing is sent; a measured session
// is printed.
using System;

namespace TuneSDK
{
    public static class Tune
    {
        public static void Init(string advertiserId, string conversionKey) { }
        public static void SetPackageName(string packageName) { }
        public static void SetDelegate(bool enable) { }
        public static void CheckForDeferredDeeplink() { }

        public static void MeasureSession()
        {
            Console.WriteLine("Tune: session measured");
        }
    }
}
