/*
 * Registers a new account and turns per-field server errors into bindable messages. Register posts
 * the username, both passwords and the email. A returned key is stored under login_key and the
 * call returns true. Otherwise each of the four fields is handled the same way: a non-empty error
 * list is joined into one message and shown, and an absent one is cleared and hidden.
 * Notifications are raised by hand because these properties are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using Plugin.Settings;

namespace ZenneRen.ViewModels {
    public class RegistrationViewModel : BaseViewModel {
        /// <summary>
        /// Each field has a message and a visibility flag. Register writes them only when no key
        /// comes back.
        /// </summary>
        public string EmailTextError {
            get;
            set;
        }

        public string Password1TextError {
            get;
            set;
        }

        public string Password2TextError {
            get;
            set;
        }

        public string UsernameTextError {
            get;
            set;
        }

        public bool EmailTextErrorVisible {
            get;
            set;
        }

        public bool Password1TextErrorVisible {
            get;
            set;
        }

        public bool Password2TextErrorVisible {
            get;
            set;
        }

        public bool UsernameTextErrorVisible {
            get;
            set;
        }

        /// <summary>
        /// Returns true only when a key arrives. Every other path returns false after rewriting all
        /// four field errors.
        /// </summary>
        public async Task<bool> Register(string username, string password1, string password2, string email) {
            RegistrationResponse response = await Rest.Post<RegistrationResponse>("rest-auth/registration/", new List<PostField>() {
                new PostField() {
                    StringName = "username",
                    StringValue = username
                },
                new PostField() {
                    StringName = "password1",
                    StringValue = password1
                },
                new PostField() {
                    StringName = "password2",
                    StringValue = password2
                },
                new PostField() {
                    StringName = "email",
                    StringValue = email
                }
            }, new Rest.RestClientAuthenticator(restClient => {
                return restClient;
            }), false);
            // On success the error properties are not touched, so messages from an earlier failed
            // attempt keep their values.
            if (response != null && response.key != null) {
                CrossSettings.Current.AddOrUpdateValue("login_key", response.key);
                return true;
			}
			else {
				// With a null response every check fails, so all four messages are cleared and
				// hidden.
				if (response != null && response.username != null && response.username.Count > 0)
				{
					UsernameTextErrorVisible = true;
					// Example: the list ["a", "b"] becomes "a\nb", one error per line.
					string res = String.Join("\n", response.username.ToArray());
					UsernameTextError = res;
					// The auto-property setters raise nothing, so the view learns of the change
					// only through these calls.
					OnPropertyChanged("UsernameTextErrorVisible");
					OnPropertyChanged("UsernameTextError");
				}
				else
				{
					// Clearing a field that now passes keeps its error from a previous attempt off
					// screen.
					UsernameTextErrorVisible = false;
					UsernameTextError = "";
					OnPropertyChanged("UsernameTextErrorVisible");
					OnPropertyChanged("UsernameTextError");
				}

				if (response != null && response.email != null && response.email.Count > 0)
				{
					EmailTextErrorVisible = true;
					string res = String.Join("\n", response.email.ToArray());
					EmailTextError = res;
					OnPropertyChanged("EmailTextErrorVisible");
					OnPropertyChanged("EmailTextError");
				}
				else
				{
					EmailTextErrorVisible = false;
					EmailTextError = "";
					OnPropertyChanged("EmailTextErrorVisible");
					OnPropertyChanged("EmailTextError");
				}

				// The password fields follow the same pattern as username and email, one error
				// string and one flag per field.
				if (response != null && response.password1 != null && response.password1.Count > 0)
				{
					Password1TextErrorVisible = true;
					string res = String.Join("\n", response.password1.ToArray());
					Password1TextError = res;
					OnPropertyChanged("Password1TextErrorVisible");
					OnPropertyChanged("Password1TextError");
				}
				else
				{
					Password1TextErrorVisible = false;
					Password1TextError = "";
					OnPropertyChanged("Password1TextErrorVisible");
					OnPropertyChanged("Password1TextError");
				}

				if (response != null && response.password2 != null && response.password2.Count > 0)
				{
					Password2TextErrorVisible = true;
					string res = String.Join("\n", response.password2.ToArray());
					Password2TextError = res;
					OnPropertyChanged("Password2TextErrorVisible");
					OnPropertyChanged("Password2TextError");
				}
				else
				{
					Password2TextErrorVisible = false;
					Password2TextError = "";
					OnPropertyChanged("Password2TextErrorVisible");
					OnPropertyChanged("Password2TextError");
				}
			}
			return false;
        }
    }
}
