/*
 * Shows boat information as a detail page: Load fetches a POI list from api/boat/ and puts only
 * its first entry into the shared detail view model.
 */
using System;
using System.Collections.ObjectModel;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using Lannolio.Network;
using I18NPortable;
using Xamarin.Forms;

namespace ZenneRen.Views
{
    
    public class ScopriBattelloPage : BasicDetailPage
    {

        public ScopriBattelloPage()
        {

            headerview.Title = "BATTELLI".Translate();
           

        }


		public override async void Load()
		{
			ObservableCollection<POI> RemoteList = await Rest.Get<ObservableCollection<POI>>(string.Format("api/boat/"), true, true);
			// An empty list leaves viewModel.item unchanged, so whatever the page showed before
			// stays; with three POIs returned, only RemoteList[0] is displayed.
			if (RemoteList.Count > 0)
			{
				POI item = RemoteList[0];

				viewModel.item = new BasicDetailObject() { title = item.Title, text = item.HtmlText, image = item.image , link = item.link};

			}
		}

       
    }
}
