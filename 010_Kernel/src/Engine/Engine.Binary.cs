// Binary libraries (.ikb): designs and functions written as the parser's tree of each, with or
// without their source, and compiled from that tree without the text files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The engine's binary library file: a header (mark, user text, source bits, place of the name
    /// tables), one unit per design or function (the outer XML of its Design or Function element),
    /// then the name tables of the designs and of the functions, each name with the place of its unit.
    /// </summary>
    internal static unsafe partial class Engine
    {
        private const string BinaryMark = "Intent binary library 1";

        /// <summary>Source bits of dfk_createBinaryFile: rule formulas, parameter defaults, argument defaults.</summary>
        private const uint RuleSource = 1, ParamDefaultSource = 2, ArgDefaultSource = 4;

        public static bool IsBinary(string path)
        {
            return string.Equals(Path.GetExtension(path), ".ikb", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Writes the named designs and functions, as compiled now, to a binary library.</summary>
        public static int WriteBinary(string file, string userText, uint includeSource, uint* designs, uint* functions)
        {
            List<KeyValuePair<string, XmlElement>> designUnits = new List<KeyValuePair<string, XmlElement>>();
            List<KeyValuePair<string, XmlElement>> functionUnits = new List<KeyValuePair<string, XmlElement>>();
            for (uint* name = designs; name != null && *name != 0; name++)
            {
                EngineDesign design = LoadDesign(*name);
                if (design == null)
                    return EngineError.Fail(EngineError.NoSuchDesign);
                designUnits.Add(new KeyValuePair<string, XmlElement>(design.Name, Find(Parse(design.Source), "Design", *name)));
            }
            for (uint* name = functions; name != null && *name != 0; name++)
            {
                EngineFunction function = LoadFunction(*name);
                if (function == null)
                    return EngineError.Fail(EngineError.NoSuchFunction);
                functionUnits.Add(new KeyValuePair<string, XmlElement>(function.Name, (XmlElement)function.Element.CloneNode(true)));
            }
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(file), Encoding.UTF8))
                {
                    writer.Write(BinaryMark);
                    writer.Write(userText ?? string.Empty);
                    writer.Write(includeSource);
                    long tables = writer.BaseStream.Position;
                    writer.Write(0L);
                    List<long> designPlaces = WriteUnits(writer, designUnits, includeSource);
                    List<long> functionPlaces = WriteUnits(writer, functionUnits, includeSource);
                    long start = writer.BaseStream.Position;
                    WriteNames(writer, designUnits, designPlaces);
                    WriteNames(writer, functionUnits, functionPlaces);
                    writer.BaseStream.Position = tables;
                    writer.Write(start);
                }
                return 0;
            }
            catch (Exception e)
            {
                LastError = e;
                return EngineError.FileError;
            }
        }

        private static List<long> WriteUnits(BinaryWriter writer, List<KeyValuePair<string, XmlElement>> units, uint includeSource)
        {
            List<long> places = new List<long>();
            foreach (KeyValuePair<string, XmlElement> unit in units)
            {
                places.Add(writer.BaseStream.Position);
                writer.Write(StripSource(unit.Value, includeSource).OuterXml);
            }
            return places;
        }

        private static void WriteNames(BinaryWriter writer, List<KeyValuePair<string, XmlElement>> units, List<long> places)
        {
            writer.Write(units.Count);
            for (int i = 0; i < units.Count; i++)
            {
                writer.Write(units[i].Key);
                writer.Write(places[i]);
            }
        }

        /// <summary>
        /// Drops the source that the bits don't ask for: the source blocks (a parameter rule's
        /// with the parameter defaults), the formulas given to a child's parameters, and the text
        /// of the arguments' defaults (an empty one still marks the argument optional).
        /// </summary>
        private static XmlElement StripSource(XmlElement unit, uint includeSource)
        {
            foreach (XmlElement block in new List<XmlNode>(unit.SelectNodes(".//SourceBlock").Cast<XmlNode>()))
            {
                bool parameter = Names((XmlElement)block.ParentNode, "Flags/ID").Exists(f => f.Equals("Parameter", StringComparison.OrdinalIgnoreCase));
                if ((includeSource & RuleSource) == 0 && !(parameter && (includeSource & ParamDefaultSource) != 0))
                    block.ParentNode.RemoveChild(block);
            }
            if ((includeSource & RuleSource) == 0)
                foreach (XmlCharacterData text in unit.SelectNodes(".//ParamList/Assignment/text()"))
                    text.Value = string.Empty;
            if ((includeSource & ArgDefaultSource) == 0)
                foreach (XmlCharacterData text in unit.SelectNodes(".//FormalArg/text()"))
                    text.Value = string.Empty;
            return unit;
        }

        /// <summary>The names of a binary library's designs and functions, each with the place of its unit.</summary>
        public static void ReadBinaryNames(Stream stream, out List<KeyValuePair<string, long>> designs, out List<KeyValuePair<string, long>> functions)
        {
            BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
            stream.Position = 0;
            if (reader.ReadString() != BinaryMark)
                throw new InvalidDataException(EngineError.Text(EngineError.FileError));
            reader.ReadString();
            reader.ReadUInt32();
            stream.Position = reader.ReadInt64();
            designs = ReadNames(reader);
            functions = ReadNames(reader);
        }

        private static List<KeyValuePair<string, long>> ReadNames(BinaryReader reader)
        {
            List<KeyValuePair<string, long>> names = new List<KeyValuePair<string, long>>();
            for (int count = reader.ReadInt32(); names.Count < count; )
                names.Add(new KeyValuePair<string, long>(reader.ReadString(), reader.ReadInt64()));
            return names;
        }

        /// <summary>Compiles a design or function from its unit in a binary library, into the library given.</summary>
        public static int ReadBinary(FileStream stream, uint name, uint objType, string library)
        {
            List<KeyValuePair<string, long>> designs, functions;
            ReadBinaryNames(stream, out designs, out functions);
            int index = (objType == DesignType ? designs : functions).FindIndex(n => Token(n.Key) == name);
            if (index < 0)
                return objType == DesignType ? EngineError.NoSuchDesign : EngineError.NoSuchFunction;
            stream.Position = (objType == DesignType ? designs : functions)[index].Value;
            XmlDocument unit = new XmlDocument();
            unit.PreserveWhitespace = true;
            unit.LoadXml(new BinaryReader(stream, Encoding.UTF8).ReadString());
            // A compiled design or function is not saved back into its binary file.
            if (objType == DesignType)
            {
                EngineDesign design = InstallDesign(unit.DocumentElement);
                Place(design, library, stream.Name);
                design.Locked = true;
            }
            else
            {
                EngineFunction function = InstallFunction(unit.DocumentElement);
                Place(function, library, stream.Name);
                function.Locked = true;
            }
            return 0;
        }

        /// <summary>Compiles a design or function from a binary library file, through the kernel's stream calls.</summary>
        public static int LoadBinary(uint name, uint objType, string library, string path)
        {
            _iobuf* stream;
            iCharacterEncodingType encoding;
            int result;
            fixed (char* file = path, mode = "rb")
                result = Module1.dfk_openFile(file, mode, &stream, &encoding);
            if (result != 0)
                return result;
            fixed (char* libname = library)
                result = Module1.dfk_readBinaryFile(stream, name, objType, libname, encoding, null);
            Module1.dfk_closeStream(stream);
            if (result == EngineError.CompileError)
                (objType == DesignType ? InvalidDesigns : InvalidFunctions)[name] = LastError;
            return result;
        }
    }
}

/// <summary>The binary library natives of the kernel library `dfk`, and its file streams.</summary>
internal static unsafe partial class Module1
{
    public static int dfk_createBinaryFile(uint includeSource, uint* designs, uint* designAnnotations, uint* ruleAnnotations, uint* functions, uint* functionAnnotations, uint* types, uint* typeAnnotations, char* userText, char* outfile)
    {
        return Engine.WriteBinary(Str(outfile), Str(userText), includeSource, designs, functions);
    }

    public static int dfk_readBinaryNames(_iobuf* stream, uint** designNames, long** designLocs, uint** functionNames, long** functionLocs)
    {
        List<KeyValuePair<string, long>> designs, functions;
        try
        {
            Engine.ReadBinaryNames(Handles.Get<Stream>(stream), out designs, out functions);
        }
        catch (Exception e)
        {
            Engine.LastError = e;
            return EngineError.FileError;
        }
        BinaryNames(designs, designNames, designLocs);
        BinaryNames(functions, functionNames, functionLocs);
        return 0;
    }

    /// <summary>A zero-terminated token list of the names and the list of their places.</summary>
    private static void BinaryNames(List<KeyValuePair<string, long>> names, uint** tokens, long** places)
    {
        *tokens = Handles.Tokens(names.ConvertAll(n => new TokenID(n.Key)));
        *places = (long*)Handles.Alloc((names.Count + 1) * sizeof(long));
        for (int i = 0; i < names.Count; i++)
            (*places)[i] = names[i].Value;
    }

    public static int dfk_readBinaryFile(_iobuf* stream, uint name, uint objType, char* libname, iCharacterEncodingType encoding, void* extraInfo)
    {
        try
        {
            return Engine.ReadBinary(Handles.Get<FileStream>(stream), name, objType, Str(libname));
        }
        catch (XmlException e)
        {
            Engine.LastError = e;
            return EngineError.CompileError;
        }
        catch (Exception e)
        {
            Engine.LastError = e;
            return EngineError.FileError;
        }
    }

    /// <summary>Opens a file as a stream handle: read for a mode that starts with "r", else written anew.</summary>
    public static int dfk_openFile(char* path, char* baseMode, _iobuf** stream_out, iCharacterEncodingType* encoding_out)
    {
        try
        {
            FileStream file = Str(baseMode).StartsWith("r") ? File.OpenRead(Str(path)) : File.Create(Str(path));
            *stream_out = (_iobuf*)Handles.New(file, sizeof(IntPtr));
            if (encoding_out != null)
                *encoding_out = 0;
            return 0;
        }
        catch (Exception e)
        {
            Engine.LastError = e;
            return EngineError.FileError;
        }
    }

    public static int dfk_closeStream(_iobuf* stream)
    {
        Stream file = Handles.Get<Stream>(stream);
        if (file != null)
            file.Dispose();
        Handles.Release((IntPtr)stream);
        return 0;
    }
}
