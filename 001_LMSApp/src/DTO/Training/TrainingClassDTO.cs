/*
 * Plain class data with no change notification, unlike the other DTOs.
 */
namespace LMS.App.DTO.Training
{
	public class TrainingClassDTO
	{
		public int ClassId { get; set; }
		public int SystemLegacyId { get; set; }
		public string Name { get; set; }
	}
}
