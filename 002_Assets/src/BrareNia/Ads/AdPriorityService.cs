/*
 * Fetches ad priority tables from a remote endpoint on a pool thread and passes the table for the
 * running platform to a subscriber. GetAdPriorities queues the work, and SendRequest wraps an
 * HttpClient so that both success and failure reach one callback. The response maps a platform key
 * to a string-to-int table. The iOS, Android or multi-platform entry is picked, and any exception
 * along the way is swallowed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Assets.BrareNia.Helpers;
using Assets.BrareNia.Http;

namespace BrareNia.Ads
{
    public class AdPriorityService
    {
        public delegate void AdPriorityEventHandler(Dictionary<string, int> newPriorities);

        public AdPriorityService()
        { 

        }

        /// <summary>
        /// Called at most once per request, and only when the response holds the key for the
        /// current platform; a failed request never reaches it.
        /// </summary>
        public AdPriorityEventHandler AdPriorityDidChanged { get; set; }

        public void GetAdPriorities()
        {
            GetAdPriority();
        }

        private void GetAdPriority()
        {
            ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
            {
                try
                {
                    // The outer try covers queuing and starting the request, while the inner try
                    // guards the response handling.
                    SendRequest<Dictionary<string, Dictionary<string, int>>>(AdPriorityServiceContansts.ApiUrl, HttpMethod.Get, (priorities) =>
                    {
                        if (AdPriorityDidChanged != null)
                        {
                            try
                            {
                                // Platforms other than iPhone and Android, such as the editor or
                                // desktop players, fall through to the multi-platform entry.
                                if(Application.platform == RuntimePlatform.IPhonePlayer)
                                {
                                    if(priorities.ContainsKey(AdPriorityServiceContansts.iOSPlatform) == true)
                                    {
                                        var priority = priorities[AdPriorityServiceContansts.iOSPlatform];
                                        // A missing platform key is skipped silently, so
                                        // subscribers keep whatever priorities they had.
                                        AdPriorityDidChanged(priority);
                                    }
                                }
                                else if(Application.platform == RuntimePlatform.Android)
                                {
                                    if (priorities.ContainsKey(AdPriorityServiceContansts.AndroidPlatform) == true)
                                    {
                                        var priority = priorities[AdPriorityServiceContansts.AndroidPlatform];
                                        AdPriorityDidChanged(priority);
                                    }
                                }
                                else
                                {
                                    if (priorities.ContainsKey(AdPriorityServiceContansts.MultiPlatform) == true)
                                    {
                                        var priority = priorities[AdPriorityServiceContansts.MultiPlatform];
                                        AdPriorityDidChanged(priority);
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    });
                }
                catch (Exception)
                {

                }
            });
        }

        private void SendRequest<T>(string url, HttpMethod method, Action<T> onResponse = null)
        {
            var httpClient = new HttpClient(url, true);

            httpClient.SendAsync<T>(method, (data) =>
            {
                if (onResponse != null)
                {
                    onResponse(data);
                }
            },
            (code, content) =>
            {
                if (onResponse != null)
                {
                    // On failure the callback gets default(T), which is null for the dictionary
                    // type here, so ContainsKey throws and the empty catch suppresses the handler
                    // call.
                    onResponse(default(T));
                }
            });
        }
    }
}
