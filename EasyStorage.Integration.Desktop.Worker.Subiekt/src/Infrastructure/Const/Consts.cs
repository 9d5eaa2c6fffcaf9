/*
 * Timing limits for ERP automation runs, plus a cap on comment text length.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Const
{
    public class Consts
    {
        public static readonly TimeSpan SferaActionTimeout = TimeSpan.FromMinutes(5);
        public static readonly TimeSpan SferaProcessKillWaitTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Six and a half minutes, or 390 seconds: one full action timeout, plus the kill wait,
        /// plus one minute.
        /// </summary>
        public static readonly TimeSpan SferaMutexWaitTimeout = SferaActionTimeout + SferaProcessKillWaitTimeout + TimeSpan.FromMinutes(1);

        public const int MaxCommentTextLength = 499;
    }
}
