#if UNITY_IPHONE
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.iOS
{
    internal class Utils
    {
        public static IntPtr BuildAdRequest(AdRequest request)
        {
            // Create an GADRequest instance and set all the keywords.
            IntPtr adRequest = Externs.GADUCreateRequest();
            foreach (string keyword in request.Keywords)
            {
                Externs.GADUAddKeyword(adRequest, keyword);
            }

            foreach (string deviceId in request.TestDevices)
            {
                Externs.GADUAddTestDevice(adRequest, deviceId);
            }

            if (request.Birthday != null)
            {
                DateTime birthday = request.Birthday ?? DateTime.Now;
                Externs.GADUSetBirthday(adRequest, birthday.Year, birthday.Month, birthday.Day);
            }

            if (request.Gender != null)
            {
                Externs.GADUSetGender(adRequest, (int)request.Gender);
            }

            if (request.TagForChildDirectedTreatment != null)
            {
                Externs.GADUTagForChildDirectedTreatment(
                        adRequest, (bool)request.TagForChildDirectedTreatment);
            }

            foreach (KeyValuePair<string, string> entry in request.Extras)
            {
                Externs.GADUSetExtra(adRequest, entry.Key, entry.Value);
            }

            Externs.GADUSetRequestAgent(adRequest, "unity-3.0.5");

            return adRequest;
        }
    }
}
#endif
