/*
 * Gives the four states a cloud sync can report: not yet tried, running, failed or succeeded.
 */
namespace ValviNia.Model.CloudSaves
{
	public enum CloudSyncStatus
	{
		NeverTried,
		InProgress,
		Failed,
		Success
	}
}
