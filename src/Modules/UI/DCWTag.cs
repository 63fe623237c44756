/*
 * Pairs a dance company war tab with an optional task tag, passed as extra window data.
 */
using ClientData;
using Common;

namespace Modules.UI
{
	public class DCWTag
	{
		public eDanceCompanyWarTag Tag;
		public TaskTag taskTag;

		public DCWTag(eDanceCompanyWarTag tag, TaskTag _taskTag = null)
		{
			Tag = tag;
			taskTag = _taskTag;
		}
	}
}
