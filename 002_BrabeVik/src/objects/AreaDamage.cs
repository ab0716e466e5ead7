/*
 * Acts as a one-shot damage area. On its first update after being added to the world, it hits
 * every overlapping enemy or boss hit area whose color matches its own, where white matches any
 * color, and credits the score to fromPlayer. It then stops attacking until it is added again. It
 * recycles itself when its animation ends or when it has no sprite sheet.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using DaldeRio.engineCore;
using BrabeVik.objects.bosses;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
namespace BrabeVik.objects
{
  class AreaDamage : EntityBase
  {
    public int damage = 0;
    public int fromPlayer = -1;
    public Color color = Color.White;
    public bool attack = true;

    /// <summary>
    /// The collision list holds the target enemy types for the first four reference colors.
    /// </summary>
    public AreaDamage() : base(0, 0, 0)
    {
      collideWithList = new List<string>();
      collideWithList.Add(BrabeVik.objects.Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[0]));
      collideWithList.Add(BrabeVik.objects.Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[1]));
      collideWithList.Add(BrabeVik.objects.Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[2]));
      collideWithList.Add(BrabeVik.objects.Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[3]));
    }
    public override void update()
    {
      if (renderObject.spriteSheet == null)
        world.recycle(this);

      if (!attack) return;

      List<Entity> collisions = new List<Entity>();

      collideTypesInto(collideWithList, X, Y, collisions);
      float pointdiff;
      Enemy boss;

      foreach(Entity e in collisions)
      {
        if (e is Enemy && ((e as Enemy).color == color || color == Color.White))
        {
          pointdiff = (e as Enemy).ReceiveDamage(damage);
          // The value returned by ReceiveDamage, multiplied by HitValue and rounded, goes to
          // fromPlayer. The default of -1 makes PlayerStatus split the score among all registered
          // players.
          PlayerStatus.ReceiveScore(fromPlayer, (int)Math.Round(pointdiff * (e as Enemy).HitValue));
         }
        else if (e is HitArea && ((e as BrabeVik.objects.bosses.HitArea).color == color || color == Color.White))
        {
          boss = ((e as BrabeVik.objects.bosses.HitArea).EnemyReference);
          // A hit area whose boss has already left the world is skipped.
          if (boss.world == null)
            continue;
          pointdiff = boss.ReceiveDamage(damage);
          PlayerStatus.ReceiveScore(fromPlayer, (int)Math.Round(pointdiff * boss.HitValue));
        }
      }
      //disable it
      attack = false;
    }

    public void ANIMATION_OVER()
    {
      world.recycle(this);
    }

    public override void added()
    {
      // Re-arms the attack on every add, so an instance that is added again after being recycled
      // deals damage once more.
      attack = true;
      base.added();
    }
  }
}
