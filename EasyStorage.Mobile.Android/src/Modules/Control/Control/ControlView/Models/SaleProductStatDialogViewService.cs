/*
 * Builds and shows a modal dialog that lists where a sale product was picked from and can also
 * show the product's image. Show assembles a vertical layout in the current top activity and fills
 * its text through FormatPickedProductText. It adds an image view only when a URL is given, then
 * hands the layout to the dialog service and waits until the dialog finishes. The localization
 * service is used only to label picks whose source storage was deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.ImageLoading;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Models
{
    public class SaleProductStatDialogViewService : SaleProductStatViewModel.ISaleProductStatDialogViewService
    {
        /// <summary>
        /// Creates the dialog that hosts the built layout and returns it to the caller.
        /// </summary>
        private readonly IDialogService _dialogService;

        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// Supplies the activity used as the context for every view created here, so Show needs a
        /// current activity.
        /// </summary>
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;

        public SaleProductStatDialogViewService(
            IDialogService dialogService,
            ILocalizationService localizationService,
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity)
        {
            _dialogService = dialogService;
            _localizationService = localizationService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
        }

        /// <summary>
        /// The pickedInfo list must not be null, because the text formatter loops over it directly.
        /// </summary>
        public async Task Show(List<SaleProductPickedInfoModel> pickedInfo, string imageUrl)
        {
            var view = new LinearLayout(_mvxAndroidCurrentTopActivity.Activity);

            view.SetPadding(10, 10, 10, 10);

            view.Orientation = Orientation.Vertical;

            var tv = new TextView(_mvxAndroidCurrentTopActivity.Activity);

            tv.Text = FormatPickedProductText(pickedInfo);
            tv.Gravity = GravityFlags.Center;
            tv.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            view.AddView(tv);

            // With a null or blank URL, the dialog shows only the text.
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                var image = new ImageView(_mvxAndroidCurrentTopActivity.Activity);
                // Gives the image a reserved height of 300 dp (converted to pixels) so the dialog
                // has room before the image has loaded.
                image.SetMinimumHeight(300.DpToPx());
                image.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

                var imageLoading = new ImageLoading(view.Context);

                // Loading is asynchronous; the image view is added at once and fills in when the
                // download finishes, scaled to fit inside its bounds.
                imageLoading.LoadFromUrl(imageUrl)
                    .CenterInside()
                    .LoadInto(image);

                view.AddView(image);
            }

            // The OK callback does nothing. The using declaration disposes the dialog when Show
            // returns, which is after the dialog task below completes.
            using var dialog = await _dialogService.CreateDialogWithCustomViewOk(
                "SaleProductStatsViewDialog",
                view,
                true,
                _ => Task.CompletedTask,
                null);

            // Show yields a task that itself returns a task; the outer await gets the inner task,
            // and the inner await waits for the dialog to finish.
            await await dialog.Show();
        }

        /// <summary>
        /// Writes one entry per pick in the form "xQTY SOURCE(removed)(LOCATION) -&gt; DEST USER
        /// DATE". For example, quantity 2 from storage A1 at location L5 to B2 becomes "x2 A1(L5)
        /// -&gt; B2 U 01/01", with the localized word added only for deleted sources.
        /// </summary>
        private string FormatPickedProductText(List<SaleProductPickedInfoModel> pickedInfo)
        {
            var sb = new StringBuilder();

            foreach (var info in pickedInfo)
            {
                sb.Append("x");
                sb.Append(info.PickedQuantity);
                sb.Append(" ");
                sb.Append(info.SourceStorageBarcode);

                if (info.SourceStorageIsDeleted)
                {
                    sb.Append("(");
                    sb.Append(_localizationService.GetString("control_product_stat_picked_info_removed_word"));
                    sb.Append(")");
                }

                // The location suffix appears only when the source container location barcode is
                // non-empty.
                if (!string.IsNullOrEmpty(info.SourceContainerLocationBarcode))
                {
                    sb.Append("(");
                    sb.Append(info.SourceContainerLocationBarcode);
                    sb.Append(")");
                }

                sb.Append(" -> ");
                sb.Append(info.DestinationStorageBarcode);

                sb.Append(" ");
                sb.Append(info.UserName);

                sb.Append(" ");
                sb.Append(info.PickedDate);

                // Each AppendLine of Environment.NewLine writes two line breaks, so the two calls
                // leave blank lines between entries. An empty list returns an empty string.
                sb.AppendLine(Environment.NewLine);
                sb.AppendLine(Environment.NewLine);
            }

            return sb.ToString();
        }
    }
}
