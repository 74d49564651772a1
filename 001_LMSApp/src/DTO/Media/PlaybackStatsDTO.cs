/*
 * Holds one playback statistics record with plain auto-properties and no change notification,
 * unlike the neighbouring media classes.
 */
using LMS.App.DTO.Security;
using System;

namespace LMS.App.DTO.Media
{
    public class PlaybackStatsDTO
    {
        public int PlaybackStatsId { get; set; }
        public int MediaId { get; set; }
        public int Time { get; set; }
        public int Percentage { get; set; }
        public DateTime CreatedOn { get; set; }
        public UserDTO User { get; set; }
    }
}
