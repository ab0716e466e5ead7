/*
 * Links an enemy AI to a master AI that coordinates a group of such elements. After the base
 * handling, its initialize, damage, destroy and path-complete events are passed on to the master.
 * When Slave is set, the element stops following its own path. Instead, EnemyMasterAI.Update
 * places it each frame at the master entity's position plus _offsetX and _offsetY.
 */
using System;
using Microsoft.Xna.Framework;
using BrabeVik.objects;

namespace BrabeVik.ai
{
  public class EnemyElementAI : EnemyAI
  {

    protected EnemyMasterAI _master;
    protected float _offsetX, _offsetY;
    protected bool _slave;
    public float OffsetX
    {
      get;
      protected set;
    }
    public float OffsetY
    {
      get;
      protected set;
    }
    public bool Slave
    {
      set { _slave = value; }
      get { return _slave; }
    }

    public EnemyElementAI(EnemyMasterAI master, Color colorState, Color[] colorRange, EntityBase entity = null)
      : base(colorState, colorRange, entity, null)
    {
      if (master == null)
        throw new Exception("Error: Element Master cannot be null");
      _master = master;
    }

    public override void Update()
    {
      // An element with no entity does nothing. A slave skips its own path so that its path does
      // not move it away from the position the master sets.
      if (_entity == null)
        return;
      //update the path
      if (_path != null && !_slave)
        _path.Update(_entity, Velocity);
    }

    /// <summary>
    /// Moves the entity to the master's coordinates plus the fields _offsetX and _offsetY.
    /// EnemyMasterAI.Update calls this for every element whose Slave flag is set.
    /// </summary>
    public void UpdateSlave()
    {
      _entity.X = _master.MasterX + _offsetX;
      _entity.Y = _master.MasterY + _offsetY;
    }

    protected override void Initialize()
    {
      base.Initialize();
      if (_master != null)
        _master.ElementInitialize(this);
    }

    protected override void Damage()
    {
      base.Damage();
      if (_master != null)
        _master.ElementDamage(this);
    }

    protected override void Destroy()
    {
      base.Destroy();
      if (_master != null)
        _master.ElementDestroy(this);
    }

    public override void PathComplete(object sender, EventArgs e)
    {
      base.PathComplete(sender, e);
      if (_master != null)
        _master.ElementPathComplete(this);
    }
  }
}
