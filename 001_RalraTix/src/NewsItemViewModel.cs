/*
 * A news cell view model for the home page. It holds a posted date, HTML body, linked URL, open
 * action and icon, and each setter raises a property-changed notification only when the stored
 * value changes. GenerateFromMedia builds instances from a Media model and marks them read.
 */
using System;
using RalraTix.Common.Models;
using RalraTix.ViewModels.HomePageCells;
using Xamarin.Forms;

namespace RalraTix
{
	public class NewsItemViewModel : HomeItemViewModelBase
	{

		string postedDate;

		public string PostedDate
		{
			get { return postedDate; }
			set
			{
				// Ordinal comparison skips the notification when the text is identical, and null
				// equals null, so clearing an already-null value raises nothing.
				if (string.Equals(postedDate, value, StringComparison.Ordinal))
					return;
				postedDate = value;
				this.RaisePropertyChanged(nameof(PostedDate));
			}
		}

		string html;

		public string Html
		{
			get { return html; }
			set
			{
				if (string.Equals(html, value, StringComparison.Ordinal))
					return;
				html = value;
				this.RaisePropertyChanged(nameof(Html));
			}
		}

		string linkedUrl;

		public string LinkedUrl
		{
			get { return linkedUrl; }
			set
			{
				if (string.Equals(linkedUrl, value, StringComparison.Ordinal))
					return;
				linkedUrl = value;
				this.RaisePropertyChanged(nameof(LinkedUrl));
			}
		}

		Action openAction;

		public Action OpenAction
		{
			get { return openAction; }
			set
			{
				// Delegate equality compares target and method, so assigning an equivalent
				// delegate raises no notification.
				if (object.Equals(openAction, value))
					return;
				openAction = value;
				this.RaisePropertyChanged(nameof(OpenAction));
			}
		}

		public static NewsItemViewModel GenerateFromMedia(Media dataModel)
		{
			var ret = new NewsItemViewModel()
			{
				Id = dataModel.ContentId, 
				Html = dataModel.Html,
				LinkedUrl = dataModel.LinkedUrl,
				IsRead = true
			};
			if (Device.OS == TargetPlatform.iOS)
			{
				// This applies on iOS only and rewrites every occurrence of size 3 to size 2. The
				// copied Html must be non-null for this Replace call.
				ret.Html = ret.Html.Replace("font size=\"3\"", "font size=\"2\"");
			}
			return ret;
		}

		ImageSource icon;
		public override ImageSource Icon
		{
			get { return icon; }
			set
			{
				if (object.Equals(icon, value))
					return;
				icon = value;
				this.RaisePropertyChanged(nameof(Icon));
			}
		}
	}
}
