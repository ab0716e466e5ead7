/*
 * Tweens several float properties of one object together over a single duration. tween resolves
 * each named property by reflection and keeps those that are readable, writable and of type float.
 * For each one it records the current value and the distance to its target, then starts the tween.
 * update sets every kept property to its start value plus its range times the base tween's
 * progress _t.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DaldeRio.engineCore.core;

namespace DaldeRio.engineCore.utils.tweens
{
    public class MultiVarTween : Tween
    {
        private List<Single> _start = new List<Single>();
        private List<Single> _range = new List<Single>();
        private object _object;
        private Type _type;


        private List<PropertyInfo> pInfo;
        private List<String> _property;

        public MultiVarTween(completeDelegate complete = null, UInt32 type = 0)
            : base(0, type, complete) { }

        public void tween(object o, List<String> p, List<Single> to, Single duration, easeDelegate ease = null)
        {
            // If the name and target counts differ, the call returns without changing any state,
            // so a running tween keeps its old properties.
            if (p.Count != to.Count)
                return;

            _object = o;
            _type = o.GetType();
            _ease = ease;

            int i, l = p.Count; PropertyInfo prop;
            pInfo = new List<PropertyInfo>();
            _start.Clear();
            _range.Clear();
            for (i = 0; i < l; i++)
            {
                prop = _type.GetProperty(p[i]);

                // A skipped name drops out of all three lists together, so _start, _range and
                // pInfo stay index-aligned. For example, names [X, Name, Y] with Name a string
                // keep X and Y at indices 0 and 1.
                if (prop == null || !prop.CanWrite || !prop.CanRead
                    || prop.PropertyType != typeof(float))
                    continue;

                var from = (float)prop.GetValue(o, null);
                _start.Add(from);
                // The target is stored as an offset. For example, going from 100 to 40 gives a
                // range of -60, and at _t 0.5 update writes 70.
                _range.Add(to[i] - from);
                _target = duration;
                pInfo.Add(prop);
            }

            // If no property qualifies, start is not called and pInfo holds an empty list.
            if (pInfo.Count == 0)
                return;

            start();
        }

        public override void update()
        {
            base.update();

            var i = pInfo.Count;
            while ((i = i - 1) >= 0)
                pInfo[i].SetValue(_object, _start[i] + (_range[i] * _t), null);
        }
    }
}
