/*
 * Pooled object variant that also carries a tile button to configure.
 */
using UnityEngine;

public interface IPoolUIObj : IPoolObj
{
	ITileButton tileBtn{get;}
	
}
