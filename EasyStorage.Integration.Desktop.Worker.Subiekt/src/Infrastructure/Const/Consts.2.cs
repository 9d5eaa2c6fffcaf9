/*
 * Holds one shared limit: comment text may be at most 499 characters.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Const;

public class Consts
{
	public const int MaxCommentTextLength = 499;
}
