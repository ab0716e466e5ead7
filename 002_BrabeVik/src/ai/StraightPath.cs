/*
 * Declares a path class whose constructor takes an enemy but stores nothing.
 */
using Microsoft.Xna.Framework;

using DaldeRio.engineCore.core;
using BrabeVik.ai;
using BrabeVik.objects;  

namespace BrabeVik.ai
{   
	class StraightPath
	{
		public StraightPath(Enemy _actor)
		{
		}
	}
}
