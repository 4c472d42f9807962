/*
 * Entity holding raw image bytes under an integer Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
	public class Media
	{
		public int Id { get; set; }
		public byte[] ImageBytes { get; set; }
	}
}
