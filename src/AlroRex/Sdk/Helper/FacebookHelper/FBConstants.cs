/*
 * Declares the FBConstants class inside the Facebook helper namespace; it defines no members.
 */
using UnityEngine;

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FBConstants
    {
       
    }
}
