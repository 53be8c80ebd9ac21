using System;

namespace Norvelix {
	// Inspector hint: hide the field while the named bool field is false.
	[AttributeUsage(AttributeTargets.Field)]
	public class ConditionalHideAttribute : Attribute {
		public ConditionalHideAttribute(string conditionalField, bool hideInInspector) {
		}
	}
}
