/*
 * Mutable settings bag that configures a dialog, including its header and footer views, whether it
 * can be cancelled, focus handling and an optional handler for scanned barcodes.
 */
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService
{
    public class DialogOptionsModel
    {
        public string? Title { get; set; }

        public bool IsCancellable { get; set; }
        
        public object HeaderView { get; set; }
        
        public object FooterView { get; set; }
        
        public bool FocusHandledByContentControls { get; set; }

        public Func<IDialogModel, string, Task<bool>?> OnBarcodeScannedAction { get; set; }

        public bool WaitForOnClickActionCompletionBeforeHidingDialog { get; set; }
    }
}
