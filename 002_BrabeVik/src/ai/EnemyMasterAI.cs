/*
 * Coordinates a group of element AIs. Its element hooks are empty virtual methods that subclasses
 * override to react to an element's events. Each update it first runs its own base logic and then
 * repositions every element flagged as slave around its entity. _elements must be assigned before
 * Update runs, because the loop reads it.
 */
using Microsoft.Xna.Framework;

namespace BrabeVik.ai
{
  /// <summary>
  /// Master controller for elemental AI agent
  /// </summary>
  public class EnemyMasterAI : EnemyAI
  {
    protected EnemyElementAI[] _elements;
    /// <summary>
    /// MasterX and MasterY read straight from the master entity, and their setters discard the
    /// value.
    /// </summary>
    public float MasterX
    {
      get
      {
        return _entity.X;
      }
      protected set
      {

      }
    }
    public float MasterY
    {
      get
      {
        return _entity.Y;
      }
      protected set
      {

      }
    }
    public EnemyMasterAI(Color color, Color[] colorRange, BrabeVik.objects.EntityBase entity = null)
      : base(color, colorRange, entity, null)
    {

    }
    public virtual void ElementInitialize(EnemyAI element)
    {

    }

    public virtual void ElementDamage(EnemyAI element)
    {

    }

    public virtual void ElementDestroy(EnemyAI element)
    {

    }

    public virtual void ElementPathComplete(EnemyAI element)
    {

    }

    public override void Update()
    {
      base.Update();
      //update the slaves path
      foreach (EnemyElementAI ai in _elements)
      {
        if (ai.Slave)
          ai.UpdateSlave();
      }
    }
  }
}
