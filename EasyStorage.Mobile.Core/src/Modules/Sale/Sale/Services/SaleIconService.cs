/*
 * Chooses the icon for an outgoing order: batch picks get a built-in drawable resolved through the
 * resource service, while single orders look up their type in the server-side sale types held in
 * global state. A found type's icon name is turned into Base64 SVG text, decoded and recoloured.
 * Any missing link in that chain falls back to the default pick drawable.
 */
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.ImageLoading;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Models.Shared;
using System;
using System.Linq;
using System.Text;

namespace EasyStorage.Mobile.Core.Modules.Sale.Sale.Services
{
    public class SaleIconService
    {
        private readonly IResourceService _resourceService;
        private readonly IGlobalStateService _globalStateService;

        public SaleIconService(IResourceService resourceService, IGlobalStateService globalStateService)
        {
            _resourceService = resourceService;
            _globalStateService = globalStateService;
        }

        /// <summary>
        /// Only one argument set matters: with isMultiPick true saleTypeId is ignored, otherwise
        /// multiPickType is ignored.
        /// </summary>
        public ImageType GetSaleIcon(bool isMultiPick, Guid? saleTypeId, MultiPickType? multiPickType)
        {
            if (isMultiPick)
            {
                return new ImageTypeDrawable(GetMulitPickTypeIcon(multiPickType));
            }

            return GetSingleSaleTypeIcon(saleTypeId);
        }

        public int GetDefaultPickIcon()
        {
            return _resourceService.GetDrawableId("module_operator_task_type_item_pick");
        }

        private ImageType GetSingleSaleTypeIcon(Guid? saleTypeId)
        {
            if (saleTypeId == null)
            {
                return new ImageTypeDrawable(GetDefaultPickIcon());
            }

            // FirstOrDefault yields null when no type has this Id, and the null-conditional then
            // gives null, so unknown types fall back to the default icon.
            var saleTypeSvgString = _globalStateService.ServerSideSaleTypes.FirstOrDefault(s => s.Id == saleTypeId)?.IconBase64SvgName;
            if (string.IsNullOrEmpty(saleTypeSvgString))
            {
                return new ImageTypeDrawable(GetDefaultPickIcon());
            }

            var specificSaleTypeSvg = SaleTypeIcon.GetIconBase64SvgByName(saleTypeSvgString);
            // Convert.FromBase64String throws FormatException if the looked-up text is not valid
            // Base64, so that case gets no fallback.
            var svgBase64Bytes = Convert.FromBase64String(specificSaleTypeSvg);
            var svgString = Encoding.UTF8.GetString(svgBase64Bytes);

            // The match is exact and case-sensitive, so only fills written exactly as
            // fill="currentColor" turn white; other colours stay as they are.
            var replacedSvg = svgString.Replace("fill=\"currentColor\"", "fill=\"white\"");

            var imageTypeSvg = new ImageTypeSvg(replacedSvg);
            imageTypeSvg.SetWidthInDp(48);
            imageTypeSvg.SetHeightInDp(48);
            return imageTypeSvg;
        }

        private int GetMulitPickTypeIcon(MultiPickType? multiPickType)
        {
            if (multiPickType == null)
            {
                return _resourceService.GetDrawableId("module_operator_task_type_item_pick_multipick_ps");
            }

            // The null check and the discard arm both give the ps drawable, so only PP gets a
            // different icon.
            return multiPickType switch
            {
                MultiPickType.PS => _resourceService.GetDrawableId("module_operator_task_type_item_pick_multipick_ps"),
                MultiPickType.PP => _resourceService.GetDrawableId("module_operator_task_type_item_pick_multipick_pp"),
                _ => _resourceService.GetDrawableId("module_operator_task_type_item_pick_multipick_ps"),
            };
        }
    }
}
