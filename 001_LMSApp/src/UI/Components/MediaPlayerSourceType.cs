/*
 * Names three kinds of media source; Uri is zero, so an unassigned field defaults to it.
 */
using System;

namespace LMS.App.UI.Components
{
    public enum MediaPlayerSourceType
    {
        Uri,
        File,
        Resource
    }
}
