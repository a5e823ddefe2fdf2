using System;

/// <summary>
/// A failed ad load: the network's error text, as the brokers pass it on (SandwichLoader reads it
/// for "no fill", "timeout" and "too frequently", UnitLoadScheduler for network errors).
/// </summary>
public class FailedEventArgs : EventArgs
{
    public string Message { get; set; }
}
