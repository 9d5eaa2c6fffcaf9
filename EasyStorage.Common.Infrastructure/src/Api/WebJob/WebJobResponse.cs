/*
 * Reports a background job's state and typed result; IsFinished treats Completed, Cancelled and
 * Failed as terminal and Created or Queued as still pending.
 */
namespace EasyStorage.Common.Infrastructure.Api.WebJob;

public class WebJobResponse<T> where T : class
{
    public Guid Id { get; set; }
    public JobState JobState { get; set; }
    public T Result { get; set; }
}

public enum JobState
{
    Created = 0,
    Queued = 1,
    Completed = 2,
    Cancelled = 3,
    Failed = 4
}

public static class JobStateExtensions
{
    public static bool IsFinished(this JobState jobState) =>
        jobState == JobState.Completed || jobState == JobState.Cancelled || jobState == JobState.Failed;
}
