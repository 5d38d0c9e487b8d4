/*
 * Holds a recording's file name and its duration.
 */
using System;
using Xamarin.Forms;

namespace Core.Services
{
    #region Recording

    public class SoundFile
    {
        public string Filename { get; set; }
        public TimeSpan Duration { get; set; }
    }


    #endregion
}
