/*
 * Wraps System.Timers.Timer so a callback runs repeatedly or once after a delay. The timer is
 * returned as IDisposable so the caller can stop it. Elapsed fires on a thread-pool thread, not on
 * Unity's main thread.
 */
using System;
using System.Timers;


//### Utils ###
//Timer系実行
public class EasyTimer
{
	public static IDisposable SetInterval(Action method, int delayInMilliseconds)
	{
		System.Timers.Timer timer = new System.Timers.Timer(delayInMilliseconds);
		timer.Elapsed += (source, e) => method();
		timer.Enabled = true;
		timer.Start();
		return timer;
	}

	public static IDisposable SetTimeout(Action method, int delayInMilliseconds)
	{
		System.Timers.Timer timer = new System.Timers.Timer(delayInMilliseconds);
        timer.Elapsed += (source, e) => method();
        timer.AutoReset = false;
        timer.Enabled = true;
        timer.Start();
        return timer;
	}
}

namespace Assets.script.ixlatec.utill
{
    class EventDispatcher
    {
    }
}
