/*
 * Turns a sale header model into two formatted text runs and, when the tenant settings carry a
 * Liquid template, into an HTML string for a control screen. Assigning a new HeaderModel raises
 * PropertyChanged, whose handler runs UpdateContent on a thread-pool task. UpdateContent rebuilds
 * HeaderText and HeaderTextComment, sets the two waybill flags, and then calls SetTemplate to
 * render the HTML. The parsed template is kept in a field for the life of the instance once a
 * parse succeeds. PrintWaybillCommand hands the sale Id to the delegate carried by the header
 * model.
 */
namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;

using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using Fluid;
using MvvmCross.Commands;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Sale;
using System.Drawing;
using System.Text.Encodings.Web;
using EasyStorage.Common.Infrastructure.Extensions;

public class CurrentControlledSaleDetailsControlViewModel :
    BaseViewModel
{
    /// <summary>
    /// Supplies the background colour for the sale state segment of the header text.
    /// </summary>
    private readonly ISaleStateColorService _saleStateColorService;

    private CurrentControlledSaleDetailsControlHeaderModel? _headerModel;

    /// <summary>
    /// Stays null until a parse succeeds, so a failed parse is retried on the next update.
    /// </summary>
    private IFluidTemplate? _controlSaleHeaderTemplate;

    private ITextFormatted? _headerText;
    private ITextFormatted? _headerTextComment;

    public CurrentControlledSaleDetailsControlViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        ISaleStateColorService saleStateColorService
    ) :
        base(baseClassAggregatedService)
    {
        _saleStateColorService = saleStateColorService;

        // Only a HeaderModel change that SetProperty reports triggers a rebuild, so changing
        // properties inside the same header instance does not refresh the texts. Task.Run moves
        // the work off the caller's thread, and the task is not awaited, so LogExceptionIfAny logs
        // its failures instead of letting them go unobserved.
        PropertyChanged += (_, args) =>
        {
            if (args.PropertyName == nameof(HeaderModel))
            {
                AsyncExtensions.LogExceptionIfAny(
                    Task.Run(async () => await UpdateContent()),
                    EasyStorage.Mobile.Core.Infrastructure.ServiceLocator.ServiceLocator.LoggerServiceFactory
                );
            }
        };
    }

    public CurrentControlledSaleDetailsControlHeaderModel? HeaderModel
    {
        get => _headerModel;
        set => SetProperty(ref _headerModel, value);
    }

    public ITextFormatted? HeaderText
    {
        get => _headerText;
        set => SetProperty(ref _headerText, value);
    }

    public ITextFormatted? HeaderTextComment
    {
        get => _headerTextComment;
        set => SetProperty(ref _headerTextComment, value);
    }

    /// <summary>
    /// Set to null when the header is cleared, but left at its last value when the tenant has no
    /// template configured.
    /// </summary>
    private string? _controlSaleHeaderHtml;

    public string? ControlSaleHeaderHtml
    {
        get => _controlSaleHeaderHtml;
        set => SetProperty(ref _controlSaleHeaderHtml, value);
    }

    /// <summary>
    /// The constructor is private, so instances come only from the two factories. Of all its
    /// members, only SingleProductDefaultConsumablePackageName raises change notification.
    /// </summary>
    public class CurrentControlledSaleDetailsControlHeaderModel : MvxViewModel
    {
        private CurrentControlledSaleDetailsControlHeaderModel()
        {
        }

        /// <summary>
        /// Builds a header for a normal sale; LocationBarcode stays null, so the template sees an
        /// empty location barcode.
        /// </summary>
        public static CurrentControlledSaleDetailsControlHeaderModel CreateHeaderModelForSingleSale(
            Guid id,
            string saleNumber,
            string? saleReferenceNumber,
            EasyStorage.Common.Modules.Sale.Sale.SaleState saleStateId,
            bool allowDispatchWithMissingProducts,
            string? shippingCustomerName,
            string? shippingCustomerPhoneNumber,
            string? shippingCustomerCountryName,
            string? carrierName,
            double saleProductsWeight,
            string? saleSourceName,
            string? saleComment,
            List<string> saleTags,
            Dictionary<string, object?> additionalFields,
            Func<Guid, Task>? printWaybillAction
            )
        {
            return new()
            {
                Id = id,
                SaleNumber = saleNumber,
                SaleReferenceNumber = saleReferenceNumber,
                SaleStateId = saleStateId,
                AllowDispatchWithMissingProducts = allowDispatchWithMissingProducts,
                ShippingCustomerName = shippingCustomerName,
                ShippingCustomerPhoneNumber = shippingCustomerPhoneNumber,
                CarrierName = carrierName,
                SaleProductsWeight = saleProductsWeight,
                SaleSourceName = saleSourceName,
                SaleComment = saleComment,
                PrintWaybillAction = printWaybillAction,
                SaleTags = saleTags,
                ShippingCustomerCountryName = shippingCustomerCountryName,
                AdditionalFields = additionalFields
            };
        }

        /// <summary>
        /// Same as the single-sale factory, but it also records the location barcode used by
        /// multi-pick.
        /// </summary>
        public static CurrentControlledSaleDetailsControlHeaderModel CreateHeaderModelForMultiPickSale(
            Guid id,
            string saleNumber,
            string? saleReferenceNumber,
            EasyStorage.Common.Modules.Sale.Sale.SaleState saleStateId,
            bool allowDispatchWithMissingProducts,
            string? shippingCustomerName,
            string? shippingCustomerPhoneNumber,
            string? shippingCustomerCountryName,
            string? carrierName,
            double saleProductsWeight,
            string? saleSourceName,
            string? saleComment,
            List<string> saleTags,
            Dictionary<string, object?> additionalFields,
            string? locationBarcode,
            Func<Guid, Task>? printWaybillAction
            )
        {
            return new()
            {
                Id = id,
                SaleNumber = saleNumber,
                SaleReferenceNumber = saleReferenceNumber,
                SaleStateId = saleStateId,
                AllowDispatchWithMissingProducts = allowDispatchWithMissingProducts,
                ShippingCustomerName = shippingCustomerName,
                ShippingCustomerPhoneNumber = shippingCustomerPhoneNumber,
                ShippingCustomerCountryName = shippingCustomerCountryName,
                CarrierName = carrierName,
                SaleProductsWeight = saleProductsWeight,
                SaleSourceName = saleSourceName,
                SaleComment = saleComment,
                PrintWaybillAction = printWaybillAction,
                SaleTags = saleTags,
                AdditionalFields = additionalFields,
                LocationBarcode = locationBarcode
            };
        }

        /// <summary>
        /// Id, comment, source, number and reference are fixed at creation; the members below can
        /// be changed by callers afterwards.
        /// </summary>
        public Guid Id { get; private init; }
        public string? SaleComment { get; private init; }
        public string? SaleSourceName { get; private init; }
        public string SaleNumber { get; private init; }
        public string? SaleReferenceNumber { get; private init; }
        public EasyStorage.Common.Modules.Sale.Sale.SaleState SaleStateId { get; set; }
        public string? ShippingCustomerPhoneNumber { get; set; }
        public string? ShippingCustomerName { get; set; }
        public string? ShippingCustomerCountryName { get; set; }
        public string? CarrierName { get; set; }
        public double SaleProductsWeight { get; set; }
        public bool AllowDispatchWithMissingProducts { get; set; }
        public Func<Guid, Task>? PrintWaybillAction { get; set; }
        public List<string>? SaleTags { get; set; }
        public Dictionary<string, object?>? AdditionalFields { get; set; }

        public string? LocationBarcode { get; set; }

        /// <summary>
        /// Neither factory sets these, so they stay 0 and null until a caller assigns them.
        /// </summary>
        public int ControledQuantity { get; set; }
        public string? ContainerCode { get; set; }

        private string? _singleProductDefaultConsumablePackageName;

        public string? SingleProductDefaultConsumablePackageName
        {
            get => _singleProductDefaultConsumablePackageName;
            set => SetProperty(ref _singleProductDefaultConsumablePackageName, value);
        }
    }

    /// <summary>
    /// Builds the header pieces in a fixed order, each optional piece preceded by ", ". The waybill
    /// flags are computed even when the header is null, and the HTML is rendered last.
    /// </summary>
    private async Task UpdateContent()
    {
        if (HeaderModel is not null)
        {
            var headerText = BaseClassAggregatedService.FormattedTextFactory.Create();
            var headerTextComment = BaseClassAggregatedService.FormattedTextFactory.Create();

            headerText.AddImage(BaseClassAggregatedService.IconService.GlobalInfoIcon);
            headerText.AddText(" ");
            // For number "S-100" and reference "R-7" this gives "S-100 (R-7)"; with a blank
            // reference it gives just "S-100".
            headerText.AddText(
                string.IsNullOrWhiteSpace(HeaderModel.SaleReferenceNumber)
                    ? HeaderModel.SaleNumber
                    : $"{HeaderModel.SaleNumber} ({HeaderModel.SaleReferenceNumber})"
            );
            headerText.AddText(", ");
            // The enum name is used as the localization key. The text is drawn with white and the
            // colour returned for the state.
            headerText.AddTextWithColor(
                BaseClassAggregatedService.LocalizationService.GetString(HeaderModel.SaleStateId.ToString() ?? ""),
                Color.White,
                GetSaleStateColor(HeaderModel.SaleStateId)
            );
            
            // The OK icon follows the state directly, with no separator.
            if (HeaderModel.AllowDispatchWithMissingProducts)
            {
                headerText.AddImage(BaseClassAggregatedService.IconService.GlobalOkIcon);
            }

            var shippingCustomerData = new [] { HeaderModel.ShippingCustomerName, HeaderModel.ShippingCustomerPhoneNumber }
                .JoinByCommaIfNotNull();
            // The blank check drops the separator when the joined name and phone come out empty.
            if (!string.IsNullOrWhiteSpace(shippingCustomerData))
            {
                headerText.AddText(", ");
                headerText.AddText(shippingCustomerData);
            }

            if (!string.IsNullOrWhiteSpace(HeaderModel.CarrierName))
            {
                headerText.AddText(", ");
                // The weight is shown only when a carrier name exists. 3.5 becomes "3.50 kg" with
                // a non-breaking space, so the unit cannot wrap away from the number. "F2" uses
                // the current culture, so the decimal mark may be a comma.
                headerText.AddTextWithColor(
                    $"{HeaderModel.CarrierName} {HeaderModel.SaleProductsWeight.ToString("F2")}\u00A0kg",
                    BaseClassAggregatedService.ColorService.GetColorByResourceId(
                        BaseClassAggregatedService.ColorService
                            .TextColorDistinctUiElement
                            )
                    );
                // Leaves a trailing space after the carrier segment, even when more segments
                // follow.
                headerText.AddText(" ");
            }

            if (!string.IsNullOrWhiteSpace(HeaderModel.ContainerCode))
            {
                headerText.AddText(", ");
                headerText.AddText(HeaderModel.ContainerCode);
            }

            if (!string.IsNullOrWhiteSpace(HeaderModel.SaleSourceName))
            {
                headerText.AddText(", ");
                headerText.AddTextWithColor(
                    HeaderModel.SaleSourceName,
                    Color.Fuchsia
                );
            }

            // A new formatted-text instance is created each run, so SetProperty always sees a
            // change and notifies the view.
            HeaderText = headerText; 

            if (!string.IsNullOrWhiteSpace(HeaderModel.SaleComment))
            {
                headerTextComment.AddText(HeaderModel.SaleComment);
            }

            // Assigned even when there is no comment, so the view gets an empty text rather than
            // null.
            HeaderTextComment = headerTextComment; 
        }
        else
        {
            // Without a header, all three outputs are cleared.
            HeaderText = null;
            HeaderTextComment = null;
            ControlSaleHeaderHtml = null;
        }

        // Visible also requires the state to be at or past Packaged in the enum order. With a null
        // header the lifted comparison is false, so both flags end up false.
        PrintWaybillInControlEnabled = HeaderModel?.PrintWaybillAction is not null;

        PrintWaybillInControlVisible = PrintWaybillInControlEnabled && HeaderModel?.SaleStateId >= EasyStorage.Common.Modules.Sale.Sale.SaleState.Packaged;
        
        if (HeaderModel != null)
        {
            // The template sees the raw enum name as StateName, not the localized text. The weight
            // is cast from double to decimal.
            await SetTemplate(
                new()
                {
                    Sale = new()
                    {
                        Id = HeaderModel.Id,
                        Number = HeaderModel.SaleNumber,
                        ReferenceNumber = HeaderModel.SaleReferenceNumber,
                        StateName = HeaderModel.SaleStateId.ToString(),
                        Comment = HeaderModel.SaleComment,
                        SourceName = HeaderModel.SaleSourceName,
                        ProductsWeight = (decimal)HeaderModel.SaleProductsWeight,
                        Tags = HeaderModel.SaleTags,
                        AdditionalFields = HeaderModel.AdditionalFields
                    },
                    Receiver = new() { Name = HeaderModel.ShippingCustomerName, Phone = HeaderModel.ShippingCustomerPhoneNumber, Country = new() { Name = HeaderModel.ShippingCustomerCountryName } },
                    Carrier = new() { Name = HeaderModel.CarrierName },
                    Location = new() { Barcode = HeaderModel.LocationBarcode },
                    Container = new() { Barcode = HeaderModel.ContainerCode },
                    Control = new() { ControlledQuantity = HeaderModel.ControledQuantity },
                    Settings = new()
                    {
                        AllowDispatchWithMissingProducts = HeaderModel.AllowDispatchWithMissingProducts,
                        SingleProductDefaultConsumablePackageName = HeaderModel.SingleProductDefaultConsumablePackageName
                    }
                });
        }
    }
    
    /// <summary>
    /// Renders the tenant's Liquid template against the given model and stores the result in
    /// ControlSaleHeaderHtml.
    /// </summary>
    private async Task SetTemplate(EasyStorage.Common.Modules.Configuration.Tenant.TenantSettingsViewModel.ControlSettingsModel.SaleControlHeaderTemplateModel headerModel)
    {
        // With no template configured, nothing is parsed and the existing HTML is left as it is.
        if (string.IsNullOrWhiteSpace(BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.ControlSettings.ControlSaleHeaderTemplate))
        {
            return;
        }

        if (_controlSaleHeaderTemplate == null)
        {
            // create a new parser
            var parser = new FluidParser(new()
            {
                AllowFunctions = true
            });

            // AllowFunctions lets the template define and call Liquid functions.
            if (parser.TryParse(BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.ControlSettings.ControlSaleHeaderTemplate, out var template, out var error))
            {
                _controlSaleHeaderTemplate = template;
            }
            else
            {
                // The cache stays null, so every later update parses the same text again and logs
                // this warning again.
                BaseClassAggregatedService.LoggerService.CreateEvent($"Control header template parse error {error}").LogWarning();
            }
        }

        if (_controlSaleHeaderTemplate != null)
        {
            // Create a TemplateContext with the header model as its model
            var context = new TemplateContext(headerModel, new()
            {
                MemberAccessStrategy = new UnsafeMemberAccessStrategy()
            }, true);

            // HtmlEncoder.Default encodes values written from the model, so text such as a sale
            // comment cannot add raw markup to the output.
            var output = await _controlSaleHeaderTemplate.RenderAsync(context, HtmlEncoder.Default);

            ControlSaleHeaderHtml = output;
        }
    }
    
    private Color GetSaleStateColor(EasyStorage.Common.Modules.Sale.Sale.SaleState saleStateId)
    {
        return _saleStateColorService.GetSaleStateColor(saleStateId);
    }
    
    private IMvxAsyncCommand? _printWaybillCommand;

    /// <summary>
    /// Created lazily on first access and reused afterwards. It has no CanExecute, so the enabled
    /// and visible flags are the only gate the view can bind.
    /// </summary>
    public IMvxAsyncCommand PrintWaybillCommand => _printWaybillCommand ??= new MvxAsyncCommand(Print);

    /// <summary>
    /// Does nothing when there is no header or no delegate, since the command itself can still be
    /// executed.
    /// </summary>
    async Task Print()
    {
        if (HeaderModel?.PrintWaybillAction != null)
        {
            await HeaderModel.PrintWaybillAction.Invoke(HeaderModel.Id);
        }
    }

    private bool _printWaybillInControlEnabled;

    /// <summary>
    /// True only when the current header carries a waybill delegate.
    /// </summary>
    public bool PrintWaybillInControlEnabled
    {
        get => _printWaybillInControlEnabled;
        set => SetProperty(ref _printWaybillInControlEnabled, value);
    }

    private bool _printWaybillInControlVisible;

    /// <summary>
    /// Enabled and the sale state is Packaged or later.
    /// </summary>
    public bool PrintWaybillInControlVisible
    {
        get => _printWaybillInControlVisible;
        set => SetProperty(ref _printWaybillInControlVisible, value);
    }
}
