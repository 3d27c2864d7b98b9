// Stands in for Torbevex.FacilitySync's FacilitySyncClientProperty (outside library): the properties a sync client keeps in its repository.
namespace Torbevex.FacilitySync
{
	public enum FacilitySyncClientProperty
	{
		ServerId,
		ClientId,
		Milestone,
		ServerRevision,
	}
}
