/*
 * Extends ICircle with a method that returns another IEntanglementGenerator, named as the base
 * generator.
 */
using UnityEngine;

public interface IEntanglementGenerator : ICircle {
	IEntanglementGenerator GetBaseGenerator ();
}
