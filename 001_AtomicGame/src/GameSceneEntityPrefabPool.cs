/*
 * Prefab-keyed entity pool for GameSceneEntity, typed to IGameEntity.
 */
using Atomic.Entities;
using Atomic.Ext;
using UnityEngine;

namespace Atomic.Game
{
	public class GameSceneEntityPrefabPool :
		PrefabEntityPool<IGameEntity
		   , GameSceneEntity>
	{ }
}
