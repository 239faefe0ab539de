// Stand-in for an app-store billing service: every purchase goes unpaid unless a test's own call lets the next one succeed.
using System;

namespace Store
{
    public static class StoreService
    {
        private static bool payNextPurchase = false;

        public static void purchase(string productId, Action<bool> done)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            if (done != null)
            {
                done(paid);
            }
        }

        // Host/test only: decides whether the next purchase is paid.
        public static void payNext(bool paid)
        {
            payNextPurchase = paid;
        }

        // Host/test only: back to unpaid.
        public static void reset()
        {
            payNextPurchase = false;
        }
    }
}
