/*
 * Declares the game entity pool interface and its scene pool implementation.
 */
using Atomic.Entities;
using Atomic.Ext;

namespace Atomic.Game
{
   public interface IGameEntityPool : IEntityPool<IGameEntity> { }

	public class GameSceneEntityPool :
		SceneEntityPool<IGameEntity, GameSceneEntity>
	   , IGameEntityPool
	{ }
}
