/*
 * Holds fixed limits for Navireo Sfera runs and for comment text length.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts
{
    public class Consts
    {
        public const int MaxCommentTextLength = 499;
        public static readonly TimeSpan SferaActionTimeout = TimeSpan.FromMinutes(5);
        public static readonly TimeSpan SferaProcessKillWaitTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// 5 minutes plus 30 seconds plus 1 minute gives 390 seconds, which outlasts one hung
        /// action and its kill wait.
        /// </summary>
        public static readonly TimeSpan SferaMutexWaitTimeout = SferaActionTimeout + SferaProcessKillWaitTimeout + TimeSpan.FromMinutes(1);
    }
}
