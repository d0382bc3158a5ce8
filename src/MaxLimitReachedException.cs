using System;

/// <summary>
/// Thrown when a stake would take a seat over its limit; callers can tell it apart only by its
/// type.
/// </summary>
public class MaxLimitReachedException : Exception
{
}
