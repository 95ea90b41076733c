/*
 * Wraps the app's REST calls. Get, GetFile, PostJson and PostRawFile share one cached HttpClient,
 * which carries an Authorization token header read from settings when the client is built, while
 * Post builds a RestSharp client that a caller-supplied delegate authenticates. Each call checks
 * connectivity first and returns a default value (or false, or nothing) on failure. With
 * checkLogged set, a 401 response logs the user out, and transport exceptions show the
 * connectivity problem page. After the stored login_key changes, ResetHttpClient must be called so
 * the next request carries the new token.
 */
using System;
using System.Net;
using System.Net.Http;
using Lannolio.Data;
using Lannolio.Pages;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;

namespace Lannolio.Network {
    public static class Rest {
        /// <summary>
        /// Built once and reused, so its token header reflects login_key only as it was when the
        /// client was created.
        /// </summary>
        private static HttpClient HttpClient;

        /// <summary>
        /// The header is added only when login_key exists at creation; a key saved later is not
        /// picked up until after ResetHttpClient.
        /// </summary>
        private static HttpClient CreateHttpClient() {
            if (HttpClient == null) {
                HttpClient = new HttpClient();
                if (Plugin.Settings.CrossSettings.Current.Contains("login_key")) {
                    HttpClient.DefaultRequestHeaders.Add("Authorization", "Token " + Plugin.Settings.CrossSettings.Current
                            .GetValueOrDefault("login_key", string.Empty));
                }
            }
            return HttpClient;
        }
        
        /// <summary>
        /// Drops the cached client so the next request builds a new one and reads login_key again.
        /// </summary>
        public static void ResetHttpClient() {
            HttpClient = null;
        }

        /// <summary>
        /// Returns default(T) (null for reference types) when offline, on a 401, on any non-2xx
        /// status, or on any exception. Only transport exceptions also show the connectivity page;
        /// the others, such as a JSON parse error, are swallowed silently.
        /// </summary>
        public static async Task<T> Get<T>(string relativeUrl, bool checkLogged = true, bool informUserForConnectivityState = true) {
            // With informUserForConnectivityState false, the silent check is used, so no message
            // reaches the user.
            if (informUserForConnectivityState ? !Helper.CheckConnectivityAndInformUser() : !Helper.CheckConnectivity()) {
                return default(T);
            }

            var httpClient = CreateHttpClient();
            
            // Settings.RestUrl is used as a format string, and relativeUrl fills its {0} slot.
            var url = new Uri(string.Format(Settings.RestUrl, relativeUrl));
            
            try {
                var response = await httpClient.GetAsync(url);
                // With checkLogged false, a 401 falls through as a failed status and still returns
                // default(T).
                if (checkLogged && response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                    return default(T);
                } else if (response.IsSuccessStatusCode) {
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }
            } catch (Exception e) {
                if (e is WebException || e is HttpRequestException || e is TaskCanceledException) {
                    if (informUserForConnectivityState) {
                        Helper.ShowConnectivityProblemPage();
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Only an exact 200 counts as success here, unlike Get, which accepts any 2xx: a 204
        /// returns false. On success the bytes overwrite any file already at downloadPath.
        /// </summary>
        public static async Task<bool> GetFile(string relativeUrl, string downloadPath, bool checkLogged = true, bool informUserForConnectivityState = true) {
            if (informUserForConnectivityState ? !Helper.CheckConnectivityAndInformUser() : !Helper.CheckConnectivity()) {
                return false;
            }
            
            var httpClient = CreateHttpClient();
            
            var url = new Uri(string.Format(Settings.RestUrl, relativeUrl));

            try {
                var response = await httpClient.GetAsync(url);
                if (checkLogged && response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                    return false;
                } else if (response.StatusCode == HttpStatusCode.OK) {
                    var bytes = await response.Content.ReadAsByteArrayAsync();
                    System.IO.File.WriteAllBytes(downloadPath, bytes);
                    return true;
                }
            } catch (Exception e) {
                if (e is WebException || e is HttpRequestException || e is TaskCanceledException) {
                    if (informUserForConnectivityState) {
                        Helper.ShowConnectivityProblemPage();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Receives the new RestClient, adds whatever authentication the caller needs, and returns
        /// the client to use.
        /// </summary>
        public delegate RestClient RestClientAuthenticator(RestClient restClient);

        /// <summary>
        /// Always uses the connectivity check that informs the user. The cached HttpClient is not
        /// involved, so no token is added unless the authenticator adds one. Apart from a 401, the
        /// body is deserialized whatever the status code.
        /// </summary>
        public static async Task<T1> Post<T1>(string relativeUrl, List<PostField> postFields, RestClientAuthenticator authenticator, bool checkLogged = true) {
            if (!Helper.CheckConnectivityAndInformUser()) {
                return default(T1);
            }

            var restClient = new RestClient(Settings.RestUrlBase);
            var restRequest = new RestRequest(relativeUrl, Method.POST);
            
            restClient = authenticator(restClient);
            
            try {
                // Counts every field, not only those with bytes, so a byte array in the third
                // field is sent as image2.png.
                int i = 0;
                foreach (var postField in postFields) {
                    if (postField.StringValue != null){
                        restRequest.AddParameter(postField.StringName, postField.StringValue);
                    }
                    if (postField.ByteValue != null){
                        restRequest.AddFile(postField.StringName, postField.ByteValue, "image"+i+".png");
                        // Multipart encoding is forced only once a file part is attached; with
                        // string fields alone, RestSharp's default form encoding applies.
                        restRequest.AlwaysMultipartFormData = true;
                    }
                    if (postField.PathValue != null){
                        restRequest.AddFile(postField.StringName, postField.PathValue);
                        restRequest.AlwaysMultipartFormData = true;
                    }

                    i++;
                }

                // easy async support
                var response = await restClient.ExecuteTaskAsync(restRequest);
                
                // RestSharp reports transport failures in ErrorException instead of throwing, so
                // they are checked here.
                if (response.ErrorException is WebException) {
                    Helper.ShowConnectivityProblemPage();
                    return default(T1);
                }

                if (checkLogged && response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                    return default(T1);
                }

                // A 500 or other error body is also deserialized; a body that is not valid JSON
                // throws, is caught below, and yields default(T1).
                return JsonConvert.DeserializeObject<T1>(response.Content);
            } catch (Exception e) {
                if (e is WebException || e is HttpRequestException || e is TaskCanceledException) {
                    Helper.ShowConnectivityProblemPage();
                }
            }

            return default(T1);
        }

        /// <summary>
        /// Serializes post to JSON as the request body and deserializes a 2xx response as T1.
        /// </summary>
        public static async Task<T1> PostJson<T1, T2>(string relativeUrl, T2 post, bool checkLogged = true) {
            if (!Helper.CheckConnectivityAndInformUser()) {
                return default(T1);
            }

            var httpClient = CreateHttpClient();
            
            var url = new Uri(string.Format(Settings.RestUrl, relativeUrl));

            try {
                var json = JsonConvert.SerializeObject(post);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(url, stringContent);
                if (checkLogged && response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                    return default(T1);
                } else if (response.IsSuccessStatusCode) {
                    return JsonConvert.DeserializeObject<T1>(await response.Content.ReadAsStringAsync());
                } else if (response.StatusCode == HttpStatusCode.BadRequest) {
                    string content = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrEmpty(content)) {
                        return default(T1);
                    }
                    var nonFieldErrors = JsonConvert.DeserializeObject<NonFieldErrors>(content).non_field_errors;
                    throw new RestServiceException(nonFieldErrors?.FirstOrDefault() ?? content);
                }
            } catch (RestServiceException) {
                throw;
            } catch (Exception e) {
                if (e is WebException || e is HttpRequestException || e is TaskCanceledException) {
                    Helper.ShowConnectivityProblemPage();
                }
            }

            return default(T1);
        }

        /// <summary>
        /// Sends an already serialized JSON string and writes the response bytes to downloadPath.
        /// Because nothing is returned, a caller can tell failure only from a RestServiceException
        /// or a missing file.
        /// </summary>
        public static async Task PostRawFile(string relativeUrl, string downloadPath, string post, bool checkLogged = true) {
            if (!Helper.CheckConnectivityAndInformUser()) {
                return;
            }

            var httpClient = CreateHttpClient();
            
            var url = new Uri(string.Format(Settings.RestUrl, relativeUrl));

            try {
                var stringContent = new StringContent(post, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(url, stringContent);
                if (checkLogged && response.StatusCode == HttpStatusCode.Unauthorized) {
                    Helper.Logout();
                    return;
                } else if (response.IsSuccessStatusCode) {
                    var bytes = await response.Content.ReadAsByteArrayAsync();
                    System.IO.File.WriteAllBytes(downloadPath, bytes);
                    return;
                } else if (response.StatusCode == HttpStatusCode.BadRequest) {
                    string content = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrEmpty(content)) {
                        return;
                    }
                    var nonFieldErrors = JsonConvert.DeserializeObject<NonFieldErrors>(content).non_field_errors;
                    throw new RestServiceException(nonFieldErrors?.FirstOrDefault() ?? content);
                }
            } catch (RestServiceException) {
                throw;
            } catch (Exception e) {
                if (e is WebException || e is HttpRequestException || e is TaskCanceledException) {
                    Helper.ShowConnectivityProblemPage();
                }
            }
        }
    }
}
