/*
 * Collects named timing counters in a locked static dictionary and draws them as an immediate-mode
 * GUI table. Code being measured calls IncrementCounter with a name and a duration; the first
 * sample for a name creates a Counter, and later samples add to it. DebugOnGUI, called on each GUI
 * pass, reads a sorted copy and computes each counter's share of the time since elapsed_ last
 * restarted. It then orders the rows by that share and draws them. DebugOnGUI always clears the
 * counters and restarts elapsed_ together, so the shares and the totals cover the same window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Performance Monitor for C#. Put specific performance counters to assist
/// in finding problems that occur over specific pieces of code execution. This is
/// not an accurate profiler, but it can help catch which areas of code are using the most time.
/// </summary>
internal static class PerformanceMonitor
{
    /// <summary>
    /// Keyed by counter name, and also the lock object for every read and write of the map.
    /// </summary>
    private static readonly Dictionary<string, Counter> Counters__;
    /// <summary>
    /// Mirrors the GUI toggle; while true, DebugOnGUI wipes the data each time the three-second
    /// timer has passed.
    /// </summary>
    private static bool ResetEvery3Seconds__ = true;
    private static CountdownTimer ResetEvery3SecTimer__ = new CountdownTimer(3f);
    /// <summary>
    /// Time base for Perc: counter totals are divided by its ElapsedMicroseconds.
    /// </summary>
    private static MicroStopwatch elapsed_ = new MicroStopwatch();
    public static List<Counter> Counters
    {
        get
        {
            lock (Counters__)
            {
                IEnumerable<Counter> values = Counters__.Values;
                // Returns a new list, so callers can iterate without holding the lock, though its
                // elements are the same Counter objects the map keeps.
                return values.OrderBy(counter => counter.Name).ToList<Counter>();
            }
        }
    }

    static PerformanceMonitor()
    {
        Counters__ = new Dictionary<string, Counter>();
    }
    /// <summary>
    /// The lock keeps concurrent callers from interleaving the lookup and the add; a name already
    /// present accumulates into its existing Counter instead of making Add throw.
    /// </summary>
    public static void IncrementCounter(string name, long ms)
    {
        lock (PerformanceMonitor.Counters__)
        {
            Counter counter;
            
            if (Counters__.TryGetValue(name, out counter))
            {
                counter.Increment(ms);
            }
            else
            {
               PerformanceMonitor.Counters__.Add(name, new Counter(name, ms));
            }
        }
    }

    public static void Clear()
    {
        lock (PerformanceMonitor.Counters__)
        {
            PerformanceMonitor.Counters__.Clear();
        }
    }
    public static void DebugOnGUI()
    {
        // A manual reset clears the counters and restarts elapsed_ together, so the next shares
        // start from zero time and zero totals.
        if (GUI.Button(new Rect(550f, 2f, 60f, 22f), "Reset"))
        {
            PerformanceMonitor.Clear();
            PerformanceMonitor.elapsed_.Restart();
        }
        PerformanceMonitor.ResetEvery3Seconds__ = GUI.Toggle(new Rect(630f, 2f, 200f, 22f), PerformanceMonitor.ResetEvery3Seconds__, " Reset every 3s");
        // Checked only when DebugOnGUI runs, so the reset happens on the first GUI pass after
        // three seconds, not at exactly three seconds.
        if (PerformanceMonitor.ResetEvery3Seconds__ && PerformanceMonitor.ResetEvery3SecTimer__.HasPassed())
        {
            PerformanceMonitor.ResetEvery3SecTimer__.Restart();
            PerformanceMonitor.Clear();
            PerformanceMonitor.elapsed_.Restart();
        }
        // Each label is drawn twice, black one pixel right and down, then white on top, giving a
        // drop shadow; the header row sits at y 30.
        GUI.color = Color.black;
        GUI.Label(new Rect(551f, 31f, 230f, 30f), string.Format("Name", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(550f, 30f, 230f, 30f), string.Format("Name", new object[0]));
        GUI.color = Color.black;
        GUI.Label(new Rect(781f, 31f, 100f, 30f), string.Format("Perc", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(780f, 30f, 100f, 30f), string.Format("Perc", new object[0]));
        GUI.color = Color.black;
        GUI.Label(new Rect(881f, 31f, 80f, 30f), string.Format("Average", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(880f, 30f, 80f, 30f), string.Format("Average", new object[0]));
        GUI.color = Color.black;
        GUI.Label(new Rect(961f, 31f, 60f, 30f), string.Format("Last", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(960f, 30f, 60f, 30f), string.Format("Last", new object[0]));
        GUI.color = Color.black;
        GUI.Label(new Rect(1021f, 31f, 60f, 30f), string.Format("Max", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(1020f, 30f, 60f, 30f), string.Format("Max", new object[0]));
        GUI.color = Color.black;
        GUI.Label(new Rect(1081f, 31f, 80f, 30f), string.Format("Count", new object[0]));
        GUI.color = Color.white;
        GUI.Label(new Rect(1080f, 30f, 80f, 30f), string.Format("Count", new object[0]));
        // A copy taken under the lock, like the other accessors.
        PerformanceMonitor.Counter[] counters = PerformanceMonitor.Counters.ToArray();
        for (int i = 0; i < counters.Length; i++)
        {
            // Share of the window as a percent: a Time of 150000 with 3000000 elapsed gives
            // 150000*100/3000000 = 5. This writes Perc on the shared Counter objects.
            counters[i].Perc = counters[i].Time * 100f / PerformanceMonitor.elapsed_.ElapsedMicroseconds;
        }
        // Sorts the rows by Perc, largest first.
        Array.Sort<PerformanceMonitor.Counter>(counters, new Comparison<PerformanceMonitor.Counter>(PerformanceMonitor.CompareByPerc));
        // Rows start below the header at y 60 and step down 20 pixels each.
        int y = 60;
        for (int j = 0; j < counters.Length; j++)
        {
            PerformanceMonitor.Counter counter = counters[j];
            GUI.color = Color.black;
            GUI.Label(new Rect(551f, y + 1, 230f, 30f), counter.Name);
            GUI.color = Color.white;
            GUI.Label(new Rect(550f, y, 230f, 30f), counter.Name);
            GUI.color = Color.black;
            GUI.Label(new Rect(781f, y + 1, 100f, 30f), string.Format("{0:F2}%", counter.Perc));
            GUI.color = Color.white;
            GUI.Label(new Rect(780f, y, 100f, 30f), string.Format("{0:F2}%", counter.Perc));
            GUI.color = Color.black;
            // Average, Last and Max are shown at a thousandth of the stored value, so an Average
            // of 2500 prints as 2.50.
            GUI.Label(new Rect(881f, y + 1, 80f, 30f), string.Format("{0:0.00}", counter.Average / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(880f, y, 80f, 30f), string.Format("{0:0.00}", counter.Average / 1000f));
            GUI.color = Color.black;
            GUI.Label(new Rect(961f, y + 1, 60f, 30f), string.Format("{0:0.0}", counter.Last / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(960f, y, 60f, 30f), string.Format("{0:0.0}", counter.Last / 1000f));
            GUI.color = Color.black;
            GUI.Label(new Rect(1021f, y + 1, 60f, 30f), string.Format("{0:0.0}", counter.Max / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(1020f, y, 60f, 30f), string.Format("{0:0.0}", counter.Max / 1000f));
            GUI.color = Color.black;
            GUI.Label(new Rect(1081f, y + 1, 80f, 30f), string.Format("{0}", counter.Count));
            GUI.color = Color.white;
            GUI.Label(new Rect(1080f, y, 80f, 30f), string.Format("{0}", counter.Count));
            y += 20;
        }
    }
    /// <summary>
    /// Gives descending order on Perc: values whose magnitudes differ by less than 0.001 count as
    /// equal; otherwise the larger Perc sorts first, so 12.5 against 3.0 returns -1.
    /// </summary>
    private static int CompareByPerc(PerformanceMonitor.Counter c1, PerformanceMonitor.Counter c2)
    {
        return Mathf.Abs(Mathf.Abs(c1.Perc) - Mathf.Abs(c2.Perc)) < 0.001f ? 0 : ((c1.Perc <= c2.Perc) ? 1 : -1);
    }
    /// <summary>
    /// Running statistics for one name. Every setter is private except Perc's, so only the
    /// constructor and Increment change the totals.
    /// </summary>
    public class Counter : IComparable<PerformanceMonitor.Counter>
    {
        private string _name;
        private long _time;
        private long _last;
        private long _max;
        private int _count;
        private float _perc;

        /// <summary>
        /// The creating sample counts as the first: Time, Last and Max all start at it and Count at
        /// 1, so Average has a nonzero divisor from the start.
        /// </summary>
        public Counter(string name, long time)
        {
            this.Name = name;
            this.Time = time;
            this.Last = time;
            this.Max = time;
            this.Count = 1;
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            private set
            {
                this._name = value;
            }
        }

        public long Time
        {
            get
            {
                return this._time;
            }
            private set
            {
                this._time = value;
            }
        }

        public long Last
        {
            get
            {
                return this._last;
            }
            private set
            {
                this._last = value;
            }
        }

        public long Max
        {
            get
            {
                return this._max;
            }
            private set
            {
                this._max = value;
            }
        }

        public int Count
        {
            get
            {
                return this._count;
            }
            private set
            {
                this._count = value;
            }
        }

        /// <summary>
        /// Written from outside by DebugOnGUI on each draw; it stays 0 until the first draw.
        /// </summary>
        public float Perc
        {
            get
            {
                return this._perc;
            }
            set
            {
                this._perc = value;
            }
        }

        /// <summary>
        /// Float mean of all samples: a Time of 400 over a Count of 2 gives 200.
        /// </summary>
        public float Average
        {
            get
            {
                return (float)this.Time / (float)this.Count;
            }
        }

        /// <summary>
        /// After a first sample of 50, samples of 100 and then 300 give Time 450, Last 300, Max 300
        /// and Count 3. This runs under the map's lock when reached through IncrementCounter.
        /// </summary>
        public void Increment(long ms)
        {
            this.Time += ms;
            this.Last = ms;
            if (ms > this.Max)
            {
                this.Max = ms;
            }
            this.Count++;
        }

        /// <summary>
        /// Ordinal comparison on Name; the table's ordering uses CompareByPerc instead.
        /// </summary>
        public int CompareTo(PerformanceMonitor.Counter other)
        {
            return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
        }
    }
}
