/*
 * Internal interface requiring implementers to expose one read-only boolean, isSingletonObject.
 */
using UnityEngine;

interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
