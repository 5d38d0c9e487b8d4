/*
 * Declares running a callback on a given TimeSpan interval.
 */
using System;

namespace Core
{
    public interface INativeTimer
    {
        void RunTimer(TimeSpan interval, Action callback);
    }
}
