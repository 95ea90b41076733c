/*
 * Requests a password reset for an email address and returns text for the user. That text is the
 * server's detail message, or the translated "Error" string when no response arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using I18NPortable;
using Plugin.Settings;

namespace ZenneRen.ViewModels
{
    public class ResetPasswordViewModel : BaseViewModel
    {
        public async Task<string> ResetPassword(string email)
        {
            PasswordResetResponse response = await Rest.Post<PasswordResetResponse>("rest-auth/password/reset/", new List<PostField>() {
                new PostField() {
                    StringName = "email",
                    StringValue = email
                }
            }, new Rest.RestClientAuthenticator(restClient => {
                return restClient;
            }), false);

            if (response == null) return "Error".Translate();
            // A response whose detail is null returns null, not the error text.
            return response.detail;
        }
    }
}
