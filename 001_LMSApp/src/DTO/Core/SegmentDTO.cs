/*
 * Identifies a segment; SegmentRemoteService returns the platform's main one in this shape.
 */
namespace LMS.App.DTO.Core
{
    public class SegmentDTO
    {
        public int SegmentId { get; set; }
    }
}
