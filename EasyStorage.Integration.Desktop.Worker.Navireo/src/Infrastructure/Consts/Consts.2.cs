/*
 * Shared numeric limit for the length of comment text.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts;

public class Consts
{
    public const int MaxCommentTextLength = 499;
}
