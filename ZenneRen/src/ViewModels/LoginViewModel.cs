/*
 * Signs a user in by posting the username and password to the login endpoint. On success it stores
 * the returned key in settings under login_key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using Plugin.Settings;

namespace ZenneRen.ViewModels {
    public class LoginViewModel : BaseViewModel {

        /// <summary>
        /// Returns true only when a response with a non-null key arrives. A null response or a
        /// missing key returns false and leaves any stored key unchanged.
        /// </summary>
        public async Task<bool> Login(string username , string password) {
            LoginResponse response = await Rest.Post<LoginResponse>("rest-auth/login/", new List<PostField>() {
                new PostField() {
                    StringName = "username",
                    StringValue = username
                },
                new PostField() {
                    StringName = "password",
                    StringValue = password
                }
            }, new Rest.RestClientAuthenticator(restClient => {
                // The authenticator hands the client back unchanged and adds nothing to it.
                return restClient;
            }), false);
            if(response != null && response.key != null) {
                CrossSettings.Current.AddOrUpdateValue("login_key", response.key);
                return true;
            }
            return false;
        }
    }
}
