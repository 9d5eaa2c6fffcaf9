/*
 * Paging position where Index is an item offset.
 */
namespace EasyStorage.Common.Models;

public class Page
{
    public int Index { get; set; }

    public int Size { get; set; }

    /// <summary>
    /// Advances by Size: {Index 20, Size 10} gives {Index 30, Size 10}.
    /// </summary>
    public Page GetNextPage() => new()
    {
        Index = Index + Size,
        Size = Size
    };
}
