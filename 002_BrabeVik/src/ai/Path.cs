using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;
using BrabeVik.objects;

namespace BrabeVik.ai
{
    /// <summary>
    /// Steers an entity by setting its velocity each update. Path types, as Game3Editor writes
    /// them: 0 flies through its nodes in order (backwards when Dir is set, round again when Cycle
    /// is set), turning toward each by at most angleThreshold per update; 2 flies straight along
    /// currentAngle until Y reaches the property EY; 4 weaves down a sine wave (A amplitude, F
    /// wavelength in pixels, P phase in degrees, RT waves before it completes); 10 marches like a
    /// space invader (sweeps S..SMin pixels sideways, drops TMin..TMax pixels, keeps Pad pixels
    /// from the screen edges). NodeComplete is raised at each node, PathComplete once at the end;
    /// afterwards the entity keeps its heading.
    /// </summary>
    public class Path
    {
        /// <summary>Pixels from a node that count as reaching it.</summary>
        public const float NODE_RADIUS = 16;

        public event EventHandler PathComplete;
        public event EventHandler NodeComplete;

        /// <summary>Largest turn, in radians, per update.</summary>
        public float angleThreshold = (float)Math.PI;
        /// <summary>Heading in radians; down is PI/2.</summary>
        public double currentAngle = Math.PI / 2;

        private Data _data;
        private Vector2 _start;
        private int _node;
        private bool _complete;

        private float _travelled;
        private float _sweep;
        private float _sweepLength;
        private float _drop;
        private float _dropLength;
        private int _side;
        private bool _dropping;

        public Path(float x, float y, Data data)
        {
            _data = data;
            _start = new Vector2(x, y);
            _node = data.Dir == 0 ? 0 : data.Nodes.Length - 1;
            _side = data.Dir == 0 ? 1 : -1;
            _sweepLength = nextRange("SMin", "S");
        }

        /// <summary>
        /// Points the heading from (x, y) at the node being flown to, if there is one.
        /// </summary>
        public void setAngleToNode(float x, float y)
        {
            if (_data is Data.NodeData && _node >= 0 && _node < _data.Nodes.Length)
                currentAngle = Math.Atan2(_data.Nodes[_node].Y - y, _data.Nodes[_node].X - x);
        }

        public void Update(EntityBase entity, double velocity)
        {
            float speed = (float)velocity;
            if (!_complete)
            {
                if (_data is Data.NodeData)
                    followNodes(entity, speed);
                else
                {
                    switch (_data.Type)
                    {
                        case 4: weave(entity, speed); return;
                        case 10: march(entity, speed); return;
                        default:
                            if (entity.Y >= _data.Property("EY", float.MaxValue))
                                complete();
                            break;
                    }
                }
            }
            entity.velocity.X = (float)Math.Cos(currentAngle) * speed;
            entity.velocity.Y = (float)Math.Sin(currentAngle) * speed;
        }

        private void followNodes(EntityBase entity, float speed)
        {
            if (_data.Nodes.Length == 0)
            {
                complete();
                return;
            }

            Vector2 node = _data.Nodes[_node];
            float dx = node.X - entity.centerX, dy = node.Y - entity.centerY;
            currentAngle = Utils.adjustAngleToTargetByAmount(currentAngle, Math.Atan2(dy, dx), angleThreshold);

            // A ship that turns slowly circles a node at its turning radius, which also counts.
            float reach = Math.Max(NODE_RADIUS, angleThreshold > 0 ? speed / angleThreshold : 0);
            if (dx * dx + dy * dy > reach * reach)
                return;

            if (NodeComplete != null)
                NodeComplete(this, EventArgs.Empty);

            _node += _data.Dir == 0 ? 1 : -1;
            if (_node >= 0 && _node < _data.Nodes.Length)
                return;
            if (_data.Cycle)
                _node = _data.Dir == 0 ? 0 : _data.Nodes.Length - 1;
            else
            {
                _node = Math.Max(0, Math.Min(_node, _data.Nodes.Length - 1));
                complete();
            }
        }

        private void weave(EntityBase entity, float speed)
        {
            float wavelength = _data.Property("F", 300);
            float amplitude = _data.Property("A", 0) * _side;
            float phase = MathHelper.ToRadians(_data.Property("P", 0));

            _travelled += speed;
            float x = _start.X + amplitude * (float)Math.Sin(MathHelper.TwoPi * _travelled / wavelength + phase);
            entity.velocity.X = x - entity.centerX;
            entity.velocity.Y = speed;
            currentAngle = Math.Atan2(entity.velocity.Y, entity.velocity.X);

            if (_travelled >= wavelength * _data.Property("RT", float.MaxValue / wavelength))
            {
                currentAngle = Math.PI / 2;
                complete();
            }
        }

        private void march(EntityBase entity, float speed)
        {
            float pad = _data.Property("Pad", 0);
            if (_dropping)
            {
                _drop += speed;
                entity.velocity.X = 0;
                entity.velocity.Y = speed;
                if (_drop >= _dropLength)
                {
                    _dropping = false;
                    _side = -_side;
                    _sweep = 0;
                    _sweepLength = nextRange("SMin", "S");
                }
            }
            else
            {
                _sweep += speed;
                entity.velocity.X = speed * _side;
                entity.velocity.Y = 0;
                bool atEdge = _side > 0 ? entity.right + speed > 1280 - pad : entity.left - speed < pad;
                if (_sweep >= _sweepLength || atEdge)
                {
                    _dropping = true;
                    _drop = 0;
                    _dropLength = nextRange("TMin", "TMax");
                }
            }
            currentAngle = Math.Atan2(entity.velocity.Y, entity.velocity.X);
        }

        private float nextRange(string min, string max)
        {
            float low = _data.Property(min, 0), high = _data.Property(max, low);
            return low + (float)Utils.random.NextDouble() * Math.Max(0, high - low);
        }

        private void complete()
        {
            if (_complete)
                return;
            _complete = true;
            if (PathComplete != null)
                PathComplete(this, EventArgs.Empty);
        }

        /// <summary>
        /// A path as level data gives it: its type, direction, nodes and named properties.
        /// </summary>
        public class Data
        {
            public int Type;
            public bool Cycle;
            public int Dir;
            public Vector2[] Nodes;
            public Dictionary<string, float> Properties = new Dictionary<string, float>();

            protected Data(dataClasses.levelStructure.PathData data)
            {
                Type = data.Type;
                Cycle = data.Cycle;
                Dir = data.Dir;
                Nodes = new Vector2[data.Nodes == null ? 0 : data.Nodes.Length];
                for (int i = 0; i < Nodes.Length; i++)
                    Nodes[i] = new Vector2(data.Nodes[i].X, data.Nodes[i].Y);
                if (data.Properties != null)
                    foreach (dataClasses.levelStructure.Property p in data.Properties)
                        Properties[p.Name] = float.Parse(p.Value, CultureInfo.InvariantCulture);
            }

            public float Property(string name, float fallback)
            {
                float value;
                return Properties.TryGetValue(name, out value) ? value : fallback;
            }

            /// <summary>A path through nodes (type 0).</summary>
            public class NodeData : Data
            {
                public NodeData(dataClasses.levelStructure.PathData data) : base(data) { }
            }

            /// <summary>A path drawn by its type's rule (straight, sine, invader).</summary>
            public class PathData : Data
            {
                public PathData(dataClasses.levelStructure.PathData data) : base(data) { }
            }
        }
    }
}
