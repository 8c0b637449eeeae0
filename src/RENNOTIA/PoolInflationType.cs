/*
 * Lists two inflation modes, INCREMENT and DOUBLE, numbered 0 and 1.
 */
using UnityEngine;

namespace RENNOTIA
{
	public enum PoolInflationType
	{
		INCREMENT,
		DOUBLE
	}
}
