/*
 * Retry limits: the total attempts allowed and the fixed pause between them.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public record RetryableOperationSettings(int Attempts, TimeSpan DelayBetweenAttempts);
