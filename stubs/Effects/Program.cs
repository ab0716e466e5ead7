// Stand-in for the MonoGame effect compiler (which needs Wine and a Windows shader compiler):
// writes the game's two effects, FlashBoss and shader/SimpleLight, as MonoGame OpenGL effect
// XNB files (MGFX version 10, MonoGame 3.8.3). Each effect has one technique with one pass whose
// pixel shader is GLSL; the pass has no vertex shader, so SpriteBatch's own one stays in use.
// Usage: dotnet Effects.dll <output folder>
using System;
using System.IO;
using System.Text;

static class Program
{
    const string Header = "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n\n"
        + "varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n";

    // Sprite (texture times tint) mixed toward white by percent; alpha kept.
    const string FlashGlsl = Header + @"uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;

void main()
{
	vec4 c = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
	float p = clamp(ps_uniforms_vec4[0].x, 0.0, 1.0);
	gl_FragColor = vec4(mix(c.rgb, vec3(1.0), p), c.a);
}
";

    // The scene (ColorMap, the texture SpriteBatch draws on unit 0) lit by the ambient colour plus
    // the light map (ShadingMap, unit 1, stretched over the scene); bloomIntensity adds to the
    // light (LightRenderer sets it to 0, so lights count once). Alpha of the scene kept.
    const string LightGlsl = Header + @"uniform vec4 ps_uniforms_vec4[2];
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;

void main()
{
	vec4 c = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
	vec3 light = texture2D(ps_s1, vTexCoord0.xy).rgb;
	float bloom = ps_uniforms_vec4[0].x;
	vec3 ambient = ps_uniforms_vec4[1].rgb;
	gl_FragColor = vec4(c.rgb * (ambient + light * (1.0 + bloom)), c.a);
}
";

    static int Main(string[] args)
    {
        if (args.Length != 1) { Console.Error.WriteLine("usage: Effects <output folder>"); return 1; }
        string outDir = args[0];
        Directory.CreateDirectory(Path.Combine(outDir, "shader"));

        // FlashBoss: parameters 0 percent (float), 1 SpriteTexture (the sprite SpriteBatch draws).
        Write(Path.Combine(outDir, "FlashBoss.xnb"), w =>
        {
            CBuffer(w, 16, (0, 0));
            w.Write(1);                                    // shaders
            PixelShader(w, FlashGlsl, cbuffers: true, (0, 1, false, "ps_s0"));
            w.Write(2);                                    // parameters
            Scalar(w, "percent", 1, 0f);
            Texture(w, "SpriteTexture");
            Technique(w, "hitPass");
        });

        // SimpleLight: parameters 0 bloomIntensity, 1 ambientColor, 2 ColorMap, 3 ShadingMap.
        Write(Path.Combine(outDir, "shader", "SimpleLight.xnb"), w =>
        {
            CBuffer(w, 32, (0, 0), (1, 16));
            w.Write(1);
            PixelShader(w, LightGlsl, cbuffers: true, (0, 2, false, "ps_s0"), (1, 3, true, "ps_s1"));
            w.Write(4);
            Scalar(w, "bloomIntensity", 1, 0f);
            Scalar(w, "ambientColor", 4, 1f, 1f, 1f, 1f);
            Texture(w, "ColorMap");
            Texture(w, "ShadingMap");
            Technique(w, "lightPass");
        });
        return 0;
    }

    // One constant buffer named ps_uniforms_vec4 (the GLSL uniform array), entries (parameter, offset).
    static void CBuffer(BinaryWriter w, short size, params (int param, ushort offset)[] entries)
    {
        w.Write(1);
        w.Write("ps_uniforms_vec4");
        w.Write(size);
        w.Write(entries.Length);
        foreach (var e in entries) { w.Write(e.param); w.Write(e.offset); }
    }

    // A pixel shader; each sampler is (texture/sampler slot, parameter index, clamp, GLSL name).
    // A clamp sampler carries a baked LinearClamp state.
    static void PixelShader(BinaryWriter w, string glsl, bool cbuffers, params (byte slot, byte param, bool clamp, string name)[] samplers)
    {
        byte[] src = Encoding.ASCII.GetBytes(glsl);
        w.Write(false);                                    // not a vertex shader
        w.Write(src.Length);
        w.Write(src);
        w.Write((byte)samplers.Length);
        foreach (var s in samplers)
        {
            w.Write((byte)0);                              // 2D
            w.Write(s.slot);                               // texture slot
            w.Write(s.slot);                               // sampler slot
            w.Write(s.clamp);
            if (s.clamp)
            {
                w.Write(new byte[] { 1, 1, 1 });           // AddressU/V/W = Clamp
                w.Write(new byte[] { 0, 0, 0, 0 });        // border colour
                w.Write((byte)0);                          // Filter = Linear
                w.Write(4);                                // MaxAnisotropy
                w.Write(0);                                // MaxMipLevel
                w.Write(0f);                               // MipMapLevelOfDetailBias
            }
            w.Write(s.name);
            w.Write(s.param);
        }
        w.Write((byte)(cbuffers ? 1 : 0));
        if (cbuffers) w.Write((byte)0);                    // uses constant buffer 0
        w.Write((byte)0);                                  // no vertex attributes
    }

    // A float scalar (columns 1) or vector (columns > 1) parameter with its default value.
    static void Scalar(BinaryWriter w, string name, byte columns, params float[] defaults)
    {
        w.Write((byte)(columns == 1 ? 0 : 1));             // Scalar / Vector
        w.Write((byte)3);                                  // Single
        w.Write(name);
        w.Write("");                                       // semantic
        w.Write(0);                                        // annotations
        w.Write((byte)1);                                  // rows
        w.Write(columns);
        w.Write(0);                                        // elements
        w.Write(0);                                        // struct members
        foreach (float f in defaults) w.Write(f);
    }

    static void Texture(BinaryWriter w, string name)
    {
        w.Write((byte)3);                                  // Object
        w.Write((byte)7);                                  // Texture2D
        w.Write(name);
        w.Write("");
        w.Write(0);
        w.Write((byte)0);
        w.Write((byte)0);
        w.Write(0);
        w.Write(0);
    }

    // One technique with one pass "P0": no vertex shader (-1), pixel shader 0, no render states.
    static void Technique(BinaryWriter w, string name)
    {
        w.Write(1);
        w.Write(name);
        w.Write(0);
        w.Write(1);
        w.Write("P0");
        w.Write(0);
        w.Write(-1);
        w.Write(0);
        w.Write(false); w.Write(false); w.Write(false);
    }

    // Wraps the effect body in the MGFX header/trailer and the XNB container.
    static void Write(string path, Action<BinaryWriter> body)
    {
        var bodyStream = new MemoryStream();
        using (var bw = new BinaryWriter(bodyStream, Encoding.UTF8, true)) body(bw);
        byte[] bodyBytes = bodyStream.ToArray();

        uint key = 2166136261;                             // FNV-1a of the body: each effect its own key
        foreach (byte b in bodyBytes) key = (key ^ b) * 16777619;

        var mgfx = new MemoryStream();
        using (var w = new BinaryWriter(mgfx, Encoding.UTF8, true))
        {
            w.Write(0x5846474D);                           // "MGFX"
            w.Write((byte)10);                             // version (MonoGame 3.8.3)
            w.Write((byte)0);                              // profile: OpenGL
            w.Write((int)key);
            w.Write(bodyBytes);
            w.Write(0x5846474D);                           // trailer
        }
        byte[] mgfxBytes = mgfx.ToArray();

        var xnb = new MemoryStream();
        using (var w = new BinaryWriter(xnb, Encoding.UTF8, true))
        {
            w.Write(Encoding.ASCII.GetBytes("XNBd"));      // DesktopGL
            w.Write((byte)5);                              // XNB version
            w.Write((byte)0);                              // flags: not compressed
            w.Write(0);                                    // total size, filled in below
            w.Write7BitEncodedInt(1);                      // one type reader
            w.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework, Version=3.8.3.0, Culture=neutral, PublicKeyToken=null");
            w.Write(0);                                    // reader version
            w.Write7BitEncodedInt(0);                      // shared resources
            w.Write7BitEncodedInt(1);                      // the object uses reader 1
            w.Write(mgfxBytes.Length);
            w.Write(mgfxBytes);
            w.Seek(6, SeekOrigin.Begin);
            w.Write((int)xnb.Length);
        }
        File.WriteAllBytes(path, xnb.ToArray());
    }
}
