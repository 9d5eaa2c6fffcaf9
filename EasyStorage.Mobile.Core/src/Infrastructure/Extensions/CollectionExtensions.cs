/*
 * Wraps a list in an MvvmCross observable collection and returns null for a null list.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure.Extensions
{
    public static class CollectionExtensions
    {
        public static MvxObservableCollection<T>? ToObservableCollection<T>(this List<T> list)
        {
            return list != null ? new MvxObservableCollection<T>(list) : null;
        }
    }
}
