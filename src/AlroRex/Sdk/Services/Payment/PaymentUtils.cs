/*
 * Maps the running Unity platform to a StoreName value, returned as an int.
 */
using UnityEngine;

namespace AlroRex.Sdk.Services.Payment
{
    public class PaymentUtils
    {
        /// <summary>
        /// Android gives GOOGLE and iPhone gives IOS; every other platform, the editor included,
        /// falls back to DEFAULT.
        /// </summary>
        public static int GetStore()
        {
            if (Application.platform == RuntimePlatform.Android) { 
                return (int)StoreName.GOOGLE;
            }
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
                return (int)StoreName.IOS;
            }
            else return (int)StoreName.DEFAULT;
        }
    }
}
