/*
 * Posts to the server without any user interface: there is no connectivity check or connectivity
 * page, and the result is true only for a 200 or 201 response. PostField carries one form field
 * for the multipart Post. Each call builds its own client and reads login_key from settings fresh,
 * so no cached header can go stale. A 401 logs the user out and still returns false.
 */
using System;
using RestSharp;
using System.Threading.Tasks;
using System.Collections.Generic;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System.Net;

namespace Lannolio.Network
{
    public class PostField
    {
        /// <summary>
        /// A field may set several values; each non-null one becomes its own part under this same
        /// name.
        /// </summary>
        public string StringName;
        public string StringValue;
        public byte[] ByteValue;
        public string PathValue;
    }
	
    class SyncRest
    {
        /// <summary>
        /// Always sends multipart form data. Any exception, whatever its kind, is swallowed and
        /// gives false.
        /// </summary>
        public static async Task<bool> Post(string baseUrl, string relativeUrl, List<PostField> postFields) {
            var restClient = new RestClient(baseUrl);
            var restRequest = new RestRequest(relativeUrl, Method.POST);
            
            restRequest.AlwaysMultipartFormData = true;
            
            if (CrossSettings.Current.Contains("login_key")) {
                restRequest.AddHeader("Authorization", "Token " + CrossSettings.Current.GetValueOrDefault("login_key", string.Empty));
            }

            try {
                int i = 0;
                foreach (var postField in postFields) {
                    if (postField.StringValue != null){
                        restRequest.AddParameter(postField.StringName, postField.StringValue);
                    }
                    if (postField.ByteValue != null){
                        // The index counts every field, so the file name follows the field's
                        // position in the list.
                        restRequest.AddFile(postField.StringName, postField.ByteValue, "image"+i+".png");
                    }
                    if (postField.PathValue != null){
                        restRequest.AddFile(postField.StringName, postField.PathValue);
                    }

                    i++;
                }

                // easy async support
                var response = await restClient.ExecuteTaskAsync(restRequest);
                
                // Logs out, then carries on; 401 is neither 200 nor 201, so the call returns
                // false.
                if (response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                }

                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created) {
                    return true;
                }
            } catch {
            }

            return false;
        }

        /// <summary>
        /// baseUrl is a format string whose {0} slot takes relativeUrl. A fresh HttpClient is
        /// created for each call.
        /// </summary>
        public static async Task<bool> PostJson(string baseUrl, string relativeUrl, object post) {
            var httpClient = new HttpClient();
            if (CrossSettings.Current.Contains("login_key")) {
                httpClient.DefaultRequestHeaders.Add("Authorization", "Token " + CrossSettings.Current
                    .GetValueOrDefault("login_key", string.Empty));
            }
            
            // Built outside the try, so a null or malformed URL throws to the caller instead of
            // returning false.
            var url = new Uri(string.Format(baseUrl, relativeUrl));
            
            try {
                var json = JsonConvert.SerializeObject(post);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(url, stringContent);
                
                if (response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                }

                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created) {
                    return true;
                }
            } catch (Exception e) {
            }

            return false;
        }
    }
}
