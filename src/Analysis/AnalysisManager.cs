using System.Globalization;

namespace Analysis
{
    /// <summary>
    /// Sends the game's analytics events to the publisher SDK (DraritoSDKManager): plain events
    /// by their AnalysisEventType number, virtual-currency, server-time and guide-step events to
    /// Firebase by name, and a recharge as a payment event with its amount.
    /// </summary>
    public static class AnalysisManager
    {
        public static void TrackCommonEvent(AnalysisEventType eventType, params object[] args)
        {
            DraritoSDKManager.Singleton.SendFBEvent((int)eventType);
        }

        /// <summary>
        /// A recharge: the amount goes with the payment event; the currency, order and product
        /// are logged with it.
        /// </summary>
        public static void TrackRechargeEvent(double money, string currencyType, string orderId, string productId)
        {
            DraritoSDKManager.Singleton.SendFBEvent((int)AnalysisEventType.PAYMENT_SUCCESS, money);
            UnityEngine.Debug.Log(string.Format(CultureInfo.InvariantCulture, "Recharge {0} {1} order {2} product {3}", money, currencyType, orderId, productId));
        }

        /// <summary>
        /// Virtual currency gained or spent: count of currencyId, spent on spendcurrencyId.
        /// </summary>
        public static void FireBaseVirtual(AnalysisEventType eventType, long count, string currencyId, string spendcurrencyId)
        {
            DraritoSDKManager.Singleton.FireBaseVirtual(eventType.ToString(), (int)count, currencyId, spendcurrencyId);
        }

        public static void FireBaseServerEvent(AnalysisEventType eventType, string roleid, string time)
        {
            DraritoSDKManager.Singleton.FireBaseServerEvent(eventType.ToString(), roleid, time);
        }

        /// <summary>
        /// A finished novice-guide step, named NEW_GUIDE_STEP_module_step.
        /// </summary>
        public static void FireBaseStepEvent(int moduleId, int stepId)
        {
            DraritoSDKManager.Singleton.FireBaseEvent(string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", AnalysisEventType.NEW_GUIDE_STEP, moduleId, stepId));
        }
    }
}
