/*
 * Extends Stopwatch with microsecond readings. The parameterless constructor and CreateStarted
 * return a running watch. The constructor throws when no high-resolution counter exists.
 */
using System;
using System.Diagnostics;


public class MicroStopwatch : System.Diagnostics.Stopwatch 
{
  public MicroStopwatch()
    : this(true) { }

  readonly double _microSecPerTick =
      1000000D / Stopwatch.Frequency;

  public MicroStopwatch(bool _bStart)
  {
    if (!Stopwatch.IsHighResolution)
    {
      throw new Exception("On this system the high-resolution "
                          + "performance counter is not available");
    }
    if (_bStart) this.Start();
  }

  public long ElapsedMicroseconds
  {
    get
    {
      // Ticks are scaled by 1,000,000 / Frequency and truncated, so at a frequency of 10,000,000,
      // 25 ticks give 2.
      return (long)(ElapsedTicks * _microSecPerTick);
    }
  }

  public static MicroStopwatch CreateStarted()
  {
     MicroStopwatch sw = new MicroStopwatch();
     sw.Start();
     return sw;
  }

  public new void Restart()
  {
     Reset();
     Start();
  }
}
