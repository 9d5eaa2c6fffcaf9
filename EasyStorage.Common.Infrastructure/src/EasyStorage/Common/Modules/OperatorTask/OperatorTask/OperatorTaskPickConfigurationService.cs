/*
 * Turns a nullable MultiPickType into yes/no flags for the picking and control flow. Each method
 * compares against a single value, PP or PS, and anything else, including null, gets the opposite
 * answer. For PP, suggested basket display, autofill from the suggested container and per-sale
 * task creation are on. Suggested container display and plain basket autofill are off for PP.
 */
using EasyStorage.Common.Modules.Sale.MultiPick;

namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask {
    public class OperatorTaskPickConfigurationService {
        public bool ShouldDisplaySuggestedPickBasket(MultiPickType? multiPickType) {
            if (multiPickType == MultiPickType.PP) {
                return true;
            }

            return false;
        }
        public bool ShouldDisplaySuggestedContainer(MultiPickType? multiPickType) {
            if (multiPickType != MultiPickType.PP) {
                return true;
            }

            return false;
        }


        public bool ShouldAutoFillPickBasket(MultiPickType? multiPickType) {
            if (multiPickType == MultiPickType.PP) {
                return false;
            }

            return true;
        }
        public bool ShouldAutoFillPickBasketWithSuggestedContainer(MultiPickType? multiPickType) {
            if (multiPickType == MultiPickType.PP) {
                return true;
            }

            return false;
        }

        public bool ShouldCreatePickTasksPerSale(MultiPickType? multiPickType) {
            // Null is the only value besides PP that returns true here. In every other method,
            // null behaves like any non-PP value.
            if (multiPickType == null || multiPickType == MultiPickType.PP) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only PS returns false here and in ShouldDisplayTasksOnlyFromCurrentSale. PP and null
        /// both return true.
        /// </summary>
        public bool ShouldControlAsSingleSale(MultiPickType? multiPickType) {
            if (multiPickType == MultiPickType.PS) {
                return false;
            }
            return true;
        }

        public bool ShouldDisplayTasksOnlyFromCurrentSale(MultiPickType? multiPickType) {
            if (multiPickType == MultiPickType.PS) {
                return false;
            }
            return true;
        }

    }
}
