/*
 * Exposes a native modelling kernel to managed code as one static class. Most members pass their
 * arguments unchanged to a Module1 function, usually one with a dfk_ prefix, and return its result
 * as is. Status codes, returned pointers and the lifetime of native memory therefore follow the
 * native side. Bools passed by value across the boundary are marshalled as one byte. A few members
 * do their work in managed code: inverse frame transforms for points and vectors, string pinning,
 * conversion between native and managed value lists, gathering library definitions, compiling
 * dynamic rule text for a part, a shutdown flag and a settings-gated cache store.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static partial class NativeKernelBridge {
    /// <summary>
    /// The point and vector helpers in this first group allocate nothing. Every Point, Vector and
    /// Frame comes from the caller, so res must already point at writable storage. The returned
    /// pointer is whatever dfk_addPV returns.
    /// </summary>
    public static unsafe Point* addPV(Point* p, Vector* v, Point* res) {
        return Module1.dfk_addPV(p, v, res);
    }
    /// <summary>
    /// The C# name AddVectors differs from the native entry point dfk_addVV. The three pointers
    /// keep their order, so c stays in the last, result-style position used across this group.
    /// </summary>
    public static unsafe Vector* AddVectors(Vector* a, Vector* b, Vector* c) {
        return Module1.dfk_addVV(a, b, c);
    }
    /// <summary>
    /// This wrapper renames dfk_ang2VV. The double comes back with no unit conversion or range
    /// adjustment, so any angle convention is the native one, and nor is forwarded as given.
    /// </summary>
    public static unsafe double AngleBetweenVectors(Vector* v1, Vector* v2, Vector* nor) {
        return Module1.dfk_ang2VV(v1, v2, nor);
    }
    /// <summary>
    /// All six pointers are forwarded in order and the int status is returned untouched. minRes and
    /// maxRes are the result-named pointers, and the caller provides their storage.
    /// </summary>
    public static unsafe int bboxInter(Point* minp1, Point* maxp1, Point* minp2, Point* maxp2, Point* minRes, Point* maxRes) {
        return Module1.dfk_bboxInter(minp1, maxp1, minp2, maxp2, minRes, maxRes);
    }
    /// <summary>
    /// The U1 attribute marshals this bool as one byte, to match a one-byte native bool. Without it
    /// the default bool marshalling would read a wider value across the boundary. Bool returns and
    /// by-value bool parameters elsewhere in this class carry the same attribute for the same
    /// reason.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool colinearV(Vector* v1, Vector* v2) {
        return Module1.dfk_colinearV(v1, v2);
    }
    /// <summary>
    /// Unlike colinearV, this point version returns int. The value is not reduced to true or false,
    /// so callers see every code the native function can return.
    /// </summary>
    public static unsafe int colinearP(Point* p, Point* p1, Point* p2) {
        return Module1.dfk_colinearP(p, p1, p2);
    }
    /// <summary>
    /// Frame composition follows the caller-owned-storage pattern: the caller supplies a, b and c,
    /// and the result pointer comes straight from dfk_compF.
    /// </summary>
    public static unsafe Frame* compF(Frame* a, Frame* b, Frame* c) {
        return Module1.dfk_compF(a, b, c);
    }
    /// <summary>
    /// from is passed first and to second, in the same order dfk_copyP receives them. Neither
    /// pointer is checked here, so both must point at valid Point storage.
    /// </summary>
    public static unsafe void copyP(Point* from, Point* to) {
        Module1.dfk_copyP(from, to);
    }
    public static unsafe void copyV(Vector* from, Vector* to) {
        Module1.dfk_copyV(from, to);
    }
    public static unsafe Vector* crossVV(Vector* a, Vector* b, Vector* c) {
        return Module1.dfk_crossVV(a, b, c);
    }
    public static unsafe double distPP(Point* p1, Point* p2) {
        return Module1.dfk_distPP(p1, p2);
    }
    /// <summary>
    /// Managed code does not test b for zero. A divisor of 0.0 reaches dfk_divVS exactly as passed,
    /// and the native result is returned.
    /// </summary>
    public static unsafe Vector* divVS(Vector* v, double b, Vector* c) {
        return Module1.dfk_divVS(v, b, c);
    }
    /// <summary>
    /// This wrapper renames dfk_dotVV and returns the native double directly.
    /// </summary>
    public static unsafe double DotProduct(Vector* a, Vector* b) {
        return Module1.dfk_dotVV(a, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool inPlaneP(Point* p, Point* pp, Vector* pn) {
        return Module1.dfk_inPlaneP(p, pp, pn);
    }
    public static unsafe double lengthV(Vector* v) {
        return Module1.dfk_lengthV(v);
    }
    /// <summary>
    /// ratio is forwarded without clamping, so values below 0 or above 1 reach dfk_linterp as
    /// given. q is caller-supplied storage.
    /// </summary>
    public static unsafe Point* linterp(Point* p1, Point* p2, double ratio, Point* q) {
        return Module1.dfk_linterp(p1, p2, ratio, q);
    }
    /// <summary>
    /// Here the point being loaded comes first and the frame last. initV below puts the frame
    /// before its output vector, so the two argument orders are not interchangeable.
    /// </summary>
    public static unsafe Point* loadP(Point* p, double x, double y, double z, Frame* f) {
        return Module1.dfk_loadP(p, x, y, z, f);
    }
    /// <summary>
    /// Each local coordinate costs one native call. localX, localY and localZ together make three
    /// calls with the same p and f, whereas invP further down computes all three components in one
    /// managed pass from the frame fields.
    /// </summary>
    public static unsafe double localX(Point* p, Frame* f) {
        return Module1.dfk_localX(p, f);
    }
    public static unsafe double localY(Point* p, Frame* f) {
        return Module1.dfk_localY(p, f);
    }
    public static unsafe double localZ(Point* p, Frame* f) {
        return Module1.dfk_localZ(p, f);
    }
    /// <summary>
    /// The vector counterparts of localX to localZ take a Vector* and, like those, return one
    /// component per call.
    /// </summary>
    public static unsafe double localDx(Vector* v, Frame* f) {
        return Module1.dfk_localDx(v, f);
    }
    public static unsafe double localDy(Vector* v, Frame* f) {
        return Module1.dfk_localDy(v, f);
    }
    public static unsafe double localDz(Vector* v, Frame* f) {
        return Module1.dfk_localDz(v, f);
    }
    /// <summary>
    /// This returns an int status instead of a pointer, unlike most frame helpers here. The caller
    /// supplies f and the origin and axis inputs.
    /// </summary>
    public static unsafe int initFrame(Frame* f, Point* origin, Vector* ux, Vector* uy, Vector* uz) {
        return Module1.dfk_initFrame(f, origin, ux, uy, uz);
    }
    /// <summary>
    /// Only one frame argument is passed, with no separate result argument as in compF. The Frame*
    /// returned is the native result.
    /// </summary>
    public static unsafe Frame* invertFrame(Frame* f) {
        return Module1.dfk_invertFrame(f);
    }
    public static unsafe void initV(double x, double y, double z, Frame* f, Vector* v) {
        Module1.dfk_initV(x, y, z, f, v);
    }
    /// <summary>
    /// This wrapper and pointerInArea call Module1 members without the dfk_ prefix, unlike their
    /// neighbours, so searching for dfk_mirrorXY_Frame finds nothing.
    /// </summary>
    public static unsafe Frame* mirrorXY_Frame(Frame* f) {
        return Module1.mirrorXY_Frame(f);
    }
    public static unsafe Vector* mulVS(Vector* v, double b, Vector* c) {
        return Module1.dfk_mulVS(v, b, c);
    }
    /// <summary>
    /// tol is forwarded unchanged. sameP below calls a different native function and takes no
    /// tolerance argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool nearPP(Point* p1, Point* p2, double tol) {
        return Module1.dfk_nearPP(p1, p2, tol);
    }
    public static unsafe Vector* normV(Vector* a, Vector* b) {
        return Module1.dfk_normV(a, b);
    }
    public static unsafe Vector* perpAAA(Vector* a, Vector* b) {
        return Module1.dfk_perpAAA(a, b);
    }
    public static unsafe Vector* perpInPlaneV(Vector* a, Vector* b, Vector* c) {
        return Module1.dfk_perpInPlaneV(a, b, c);
    }
    public static unsafe Vector* perpV(Vector* a, Vector* b) {
        return Module1.dfk_perpV(a, b);
    }
    public static unsafe void printFrame(Frame* f) {
        Module1.dfk_printFrame(f);
    }
    public static unsafe Point* projP(Point* p, Point* pp, Vector* pn, Point* pout) {
        return Module1.dfk_projP(p, pp, pn, pout);
    }
    public static unsafe Vector* projV(Vector* v, Vector* pn, Vector* vout) {
        return Module1.dfk_projV(v, pn, vout);
    }
    public static unsafe Vector* revV(Vector* a, Vector* b) {
        return Module1.dfk_revV(a, b);
    }
    /// <summary>
    /// angle and axis pass straight through, with no unit conversion or axis normalisation in
    /// managed code. result is the caller's output storage.
    /// </summary>
    public static unsafe Vector* rotV(Vector* v, double angle, Vector* axis, Vector* result) {
        return Module1.dfk_rotV(v, angle, axis, result);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool sameP(Point* p1, Point* p2) {
        return Module1.dfk_sameP(p1, p2);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool sameV(Vector* a, Vector* b) {
        return Module1.dfk_sameV(a, b);
    }
    /// <summary>
    /// sameV and sameV2 forward to two separate native functions. This wrapper adds nothing that
    /// tells them apart.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool sameV2(Vector* a, Vector* b) {
        return Module1.dfk_sameV2(a, b);
    }
    /// <summary>
    /// scaleF and transF take their three scalars before the frame, the reverse of loadP's order. f
    /// is the only pointer argument.
    /// </summary>
    public static unsafe Frame* scaleF(double sx, double sy, double sz, Frame* f) {
        return Module1.dfk_scaleF(sx, sy, sz, f);
    }
    public static unsafe Vector* subPP(Point* a, Point* b, Vector* c) {
        return Module1.dfk_subPP(a, b, c);
    }
    public static unsafe Point* subPV(Point* a, Vector* b, Point* c) {
        return Module1.dfk_subPV(a, b, c);
    }
    public static unsafe Vector* SubtractVectors(Vector* a, Vector* b, Vector* c) {
        return Module1.dfk_subVV(a, b, c);
    }
    public static unsafe Frame* transF(double dx, double dy, double dz, Frame* f) {
        return Module1.dfk_transF(dx, dy, dz, f);
    }
    public static unsafe Vector* vectorize(Point* p, Vector* v) {
        return Module1.dfk_vectorize(p, v);
    }
    /// <summary>
    /// Maps p into the frame's coordinates without a native call. It subtracts the frame origin,
    /// then takes the dot product of that offset with the stored triples (xx, xy, xz), (yx, yy, yz)
    /// and (zx, zy, zz). Example: origin (1, 2, 3), triples (0, 1, 0), (-1, 0, 0) and (0, 0, 1),
    /// and p = (4, 6, 8). The offset is (3, 4, 5), so q = (4, -3, 5).
    /// </summary>
    public static unsafe Point* invP(Point* p, Frame* f, Point* q) {
        // The whole offset is read into locals before any field of q is written, so passing the
        // same Point as p and q still gives the correct result.
        double x = p->x - f->origin_x;
        double y = p->y - f->origin_y;
        double z = p->z - f->origin_z;

        // Each output is one dot product. With triples (1, 0, 0), (0, 1, 0) and (0, 0, 1), q is
        // just the offset, so origin (1, 2, 3) and p = (4, 6, 8) give q = (3, 4, 5).
        q->x = (x * f->xx) + (y * f->xy) + (z * f->xz);
        q->y = (x * f->yx) + (y * f->yy) + (z * f->yz);
        q->z = (x * f->zx) + (y * f->zy) + (z * f->zz);

        // Returns q, the caller's storage, so the call can be nested in an expression.
        return q;
    }
    /// <summary>
    /// This is the vector form of invP. A direction has no position, so the origin is not
    /// subtracted and only the three dot products remain. With triples (0, 1, 0), (-1, 0, 0) and
    /// (0, 0, 1), p = (3, 4, 5) becomes (4, -3, 5).
    /// </summary>
    public static unsafe Vector* invV(Vector* p, Frame* f, Vector* q) {
        // q->dx is written before p->dx is read again for dy and dz, so p and q must be different
        // vectors. Passing the same one would feed the new dx into the remaining two sums.
        q->dx = (p->dx * f->xx) + (p->dy * f->xy) + (p->dz * f->xz);
        q->dy = (p->dx * f->yx) + (p->dy * f->yy) + (p->dz * f->yz);
        q->dz = (p->dx * f->zx) + (p->dy * f->zy) + (p->dz * f->zz);

        return q;
    }

    // kernel_utils
    public static unsafe int debugDump(_iobuf* f) {
        // f is a native stream pointer passed through unchanged. A managed stream cannot be given
        // here.
        return Module1.dfk_debugDump(f);
    }
    /// <summary>
    /// The returned char* comes straight from native code. This wrapper neither copies nor frees
    /// it.
    /// </summary>
    public static unsafe char* debugInfo() {
        return Module1.dfk_debugInfo();
    }

    // kernel_manager
    public static int KernelManagerExit(int code) {
        // code is forwarded unchanged and the int result returned. Nothing in this class is reset
        // here, so isShuttingDown keeps its value.
        return Module1.dfk_KernelManagerExit(code);
    }
    public static int KernelManagerReset() {
        return Module1.dfk_KernelManagerReset();
    }
    /// <summary>
    /// The two overloads differ only in the type of old, int* or bool*, and C# picks one from the
    /// pointer type at the call site. Both forward getOnly, parameter, old and reserved to
    /// dfk_kernelParameters, with getOnly passed as one byte.
    /// </summary>
    public static unsafe int kernelParameters([MarshalAs(UnmanagedType.U1)] bool getOnly, int parameter, int* old, void* reserved) {
        return Module1.dfk_kernelParameters(getOnly, parameter, old, reserved);
    }
    /// <summary>
    /// In this form old is a raw pointer to a one-byte C# bool with no marshalling attribute,
    /// unlike getOnly.
    /// </summary>
    public static unsafe int kernelParameters([MarshalAs(UnmanagedType.U1)] bool getOnly, int parameter, bool* old, void* reserved) {
        return Module1.dfk_kernelParameters(getOnly, parameter, old, reserved);
    }

    // kernel_modeler
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool modelerUnbindingMode() {
        // Reading and setting the modeler mode are separate native calls. The setter below returns
        // an int status, not the previous mode.
        return Module1.dfk_modelerUnbindingMode();
    }
    public static int setModelerUnbindingMode([MarshalAs(UnmanagedType.U1)] bool isSuspended) {
        return Module1.dfk_setModelerUnbindingMode(isSuspended);
    }
    public static int disableModeler() {
        return Module1.dfk_disableModeler();
    }

    // kernel_resource
    public static unsafe int allocateExternalResource(uint id, void* ptr, void* p, ArgList* args, Value* rv, void* reserved, void** returnedResource) {
        // returnedResource is the void** slot the caller provides for the resource. The three
        // externalResource members below take a void* resource as their first argument.
        return Module1.dfk_allocateExternalResource(id, ptr, p, args, rv, reserved, returnedResource);
    }
    public static unsafe int externalResourcePointer(void* resource, void** outputPtr) {
        return Module1.dfk_externalResourcePointer(resource, outputPtr);
    }
    public static unsafe int externalResourceSetIsClosed(void* resource, [MarshalAs(UnmanagedType.U1)] bool isClosed) {
        return Module1.dfk_externalResourceSetIsClosed(resource, isClosed);
    }
    /// <summary>
    /// isClosed here is a raw bool* with no marshalling attribute, whereas
    /// externalResourceSetIsClosed passes a by-value bool marshalled as one byte. The getter and
    /// setter signatures are therefore not symmetric.
    /// </summary>
    public static unsafe int externalResourceIsClosed(void* resource, bool* isClosed) {
        return Module1.dfk_externalResourceIsClosed(resource, isClosed);
    }

    // kernel_slug
    public static unsafe int compileSlug(char* @string) {
        // @string is a verbatim identifier because string is a C# keyword. The char* is forwarded
        // unchanged.
        return Module1.dfk_compileSlug(@string);
    }

    // decl_utils
    public static unsafe int setCurrentDesign(uint name, uint* old) {
        // Design names throughout this class are uint values, not strings. old is the one pointer
        // argument and must point at uint storage.
        return Module1.dfk_setCurrentDesign(name, old);
    }
    public static void throwLastIntentException() {
        Module1.dfk_throwLastIntentException();
    }

    // kernel_version
    public static unsafe int languageVersion(_iobuf* src, char** version_out, iCharacterEncodingType* encoding_out) {
        // version_out and encoding_out are two output slots, the int is the status, and src is a
        // native stream pointer.
        return Module1.dfk_languageVersion(src, version_out, encoding_out);
    }
    public static int currentLanguageVersion() {
        return Module1.dfk_currentLanguageVersion();
    }

    // kernel_design
    public static int clearFunctionHits() {
        return Module1.dfk_clearFunctionHits();
    }
    /// <summary>
    /// deleteDesign2 takes DeleteFlags, while deleteDesign near the end of the class takes a
    /// recursive bool. They call different native functions.
    /// </summary>
    public static int deleteDesign2(uint desName, DeleteFlags flags) {
        return Module1.dfk_deleteDesign2(desName, flags);
    }
    public static int deleteFunction(uint fName, DeleteFlags flags) {
        return Module1.dfk_deleteFunction(fName, flags);
    }
    public static int deleteRuleFromDesign(uint label, uint name) {
        return Module1.dfk_deleteRuleFromDesign(label, name);
    }
    /// <summary>
    /// getDesignEx returns an int and takes a des_out slot, whereas hasDesignEx later returns a
    /// bool with the same des_out shape. Either can supply the iDesign* that the des* members below
    /// take.
    /// </summary>
    public static unsafe int getDesignEx(uint name, iDesign** des_out) {
        return Module1.dfk_getDesignEx(name, des_out);
    }
    public static unsafe int getFunction(uint name, FunObj** fObj_out) {
        return Module1.dfk_getFunction(name, fObj_out);
    }
    /// <summary>
    /// This returns a uint*, the same type the tlist wrappers near the end take, so the result can
    /// go to tlistLength, tlistMember and the like without conversion.
    /// </summary>
    public static unsafe uint* loadedDesigns() {
        return Module1.dfk_loadedDesigns();
    }
    public static unsafe uint* loadedFunctions() {
        return Module1.dfk_loadedFunctions();
    }
    /// <summary>
    /// printFunctionHits writes to a native stream. clearFunctionHits and resetFunctionHits are
    /// separate native calls with no arguments.
    /// </summary>
    public static unsafe int printFunctionHits(_iobuf* f) {
        return Module1.dfk_printFunctionHits(f);
    }
    public static int resetFunctionHits() {
        return Module1.dfk_resetFunctionHits();
    }
    public static int renameDesign(uint oldName, uint newName) {
        return Module1.dfk_renameDesign(oldName, newName);
    }
    public static int revertDesign(uint designName) {
        return Module1.dfk_revertDesign(designName);
    }
    public static int revertFunction(uint funcname) {
        return Module1.dfk_revertFunction(funcname);
    }
    /// <summary>
    /// revertFunctionFromString also takes an iSTRING* source, while revertFunction takes only the
    /// name. The two call different native functions.
    /// </summary>
    public static unsafe int revertFunctionFromString(uint fName, iSTRING* source) {
        return Module1.dfk_revertFunctionFromString(fName, source);
    }
    /// <summary>
    /// Both part arguments are untyped void*. refChainFromTo later has the same shape but calls a
    /// different native function.
    /// </summary>
    public static unsafe uint* ruleRefChainFromTo(void* fromPart, void* toPart) {
        return Module1.dfk_ruleRefChainFromTo(fromPart, toPart);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool designsModified() {
        return Module1.dfk_designsModified();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool functionsModified() {
        return Module1.dfk_functionsModified();
    }
    /// <summary>
    /// isAutoSave is passed as one byte. saveDesign later takes the same flag for a single design,
    /// and saveAllFunctions has no such flag.
    /// </summary>
    public static int saveAllDesigns([MarshalAs(UnmanagedType.U1)] bool isAutoSave) {
        return Module1.dfk_saveAllDesigns(isAutoSave);
    }
    public static int saveAllFunctions() {
        return Module1.dfk_saveAllFunctions();
    }
    /// <summary>
    /// final is a Value* and voidbci an untyped pointer. Both bools are marshalled as single bytes,
    /// and nCycles is passed with no range check.
    /// </summary>
    public static unsafe int setCircularReferenceHandler(void* voidbci, [MarshalAs(UnmanagedType.U1)] bool err_p, int nCycles, Value* final, [MarshalAs(UnmanagedType.U1)] bool printCycle) {
        return Module1.dfk_setCircularReferenceHandler(voidbci, err_p, nCycles, final, printCycle);
    }

    // kernel_design
    public static unsafe int desRemoveAnnotation(iDesign* d, uint name) {
        // The des* members from here to desSetEndComment all take an iDesign*, such as getDesignEx
        // or hasDesignEx supply. The exception is desSaveAs, which takes two design names.
        return Module1.dfk_desRemoveAnnotation(d, name);
    }
    public static unsafe int desAddPart(iDesign* d, void* p) {
        return Module1.dfk_desAddPart(d, p);
    }
    public static unsafe int desDeletePart(iDesign* d, void* p) {
        return Module1.dfk_desDeletePart(d, p);
    }
    public static unsafe int desGetAnnotation(iDesign* d, uint label, char** value_out) {
        return Module1.dfk_desGetAnnotation(d, label, value_out);
    }
    public static unsafe int desGetAllAnnotations(iDesign* d, char*** keysAndValues_out, int* nKeys) {
        return Module1.dfk_desGetAllAnnotations(d, keysAndValues_out, nKeys);
    }
    /// <summary>
    /// This is the only des* member taking a managed string: value is pinned for the length of the
    /// native call. The fun*, rule and color setters take char* directly.
    /// </summary>
    public static unsafe int desAddAnnotation(iDesign* d, uint name, string value) {
        // The pinned pointer is valid only inside this block, and a null value gives a null
        // pointer to the native call.
        fixed (char* v = value) {
            return Module1.dfk_desAddAnnotation(d, name, v);
        }
    }
    /// <summary>
    /// first and last are forwarded as raw char* arguments, and categories_out is the char***
    /// output slot supplied by the caller.
    /// </summary>
    public static unsafe int desGetCategoryOrder(iDesign* d, char* first, char* last, char*** categories_out) {
        return Module1.dfk_desGetCategoryOrder(d, first, last, categories_out);
    }
    /// <summary>
    /// This returns a char* directly, unlike desGetAnnotation, which returns an int and takes a
    /// value_out slot.
    /// </summary>
    public static unsafe char* desGetGroupSource(iDesign* d, void* part, uint label) {
        return Module1.dfk_desGetGroupSource(d, part, label);
    }
    /// <summary>
    /// desGetRule returns the rule pointer directly, while partGetRule later returns a status and
    /// takes an iRule_s** slot.
    /// </summary>
    public static unsafe iRule_s* desGetRule(iDesign* d, uint label) {
        return Module1.dfk_desGetRule(d, label);
    }
    public static unsafe uint desGetSize(iDesign* d) {
        return Module1.dfk_desGetSize(d);
    }
    public static unsafe uint desGetUniqueRuleName(iDesign* d, char* root) {
        return Module1.dfk_desGetUniqueRuleName(d, root);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool desHasChildRule(iDesign* d) {
        return Module1.dfk_desHasChildRule(d);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool desHasRule(iDesign* d, uint label) {
        return Module1.dfk_desHasRule(d, label);
    }
    /// <summary>
    /// soFar is forwarded as given. The returned Input_Pack* has the type that inputPackFree, later
    /// in this class, accepts.
    /// </summary>
    public static unsafe Input_Pack* desInputs(iDesign* d, uint* soFar) {
        return Module1.dfk_desInputs(d, soFar);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool desIsaKindOf(iDesign* d, uint kindName) {
        return Module1.dfk_desIsaKindOf(d, kindName);
    }
    /// <summary>
    /// desIsDefinedByAncestor and desIsFreeParam return int, while desIsLocal and desIsaKindOf
    /// return one-byte bools.
    /// </summary>
    public static unsafe int desIsDefinedByAncestor(iDesign* d, uint label) {
        return Module1.dfk_desIsDefinedByAncestor(d, label);
    }
    public static unsafe int desIsFreeParam(iDesign* d, uint label) {
        return Module1.dfk_desIsFreeParam(d, label);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool desIsLocal(iDesign* d, uint label) {
        return Module1.dfk_desIsLocal(d, label);
    }
    public static unsafe char* desLibrary(iDesign* d) {
        return Module1.dfk_desLibrary(d);
    }
    public static unsafe char* desLoadPath(iDesign* d) {
        return Module1.dfk_desLoadPath(d);
    }
    /// <summary>
    /// desLock returns a uint, not a bool.
    /// </summary>
    public static unsafe uint desLock(iDesign* d) {
        return Module1.dfk_desLock(d);
    }
    public static unsafe int desModificationCount(iDesign* d) {
        return Module1.dfk_desModificationCount(d);
    }
    public static unsafe uint desName(iDesign* d) {
        return Module1.dfk_desName(d);
    }
    public static unsafe uint* desParameters(iDesign* d) {
        return Module1.dfk_desParameters(d);
    }
    public static unsafe int desPartCount(iDesign* d) {
        return Module1.dfk_desPartCount(d);
    }
    public static unsafe void desPrintSelf(iDesign* d) {
        Module1.dfk_desPrintSelf(d);
    }
    /// <summary>
    /// This takes two design names rather than an iDesign*, unlike the surrounding des* members.
    /// </summary>
    public static int desSaveAs(uint desName, uint newName) {
        return Module1.dfk_desSaveAs(desName, newName);
    }
    public static unsafe int desSetKinds(iDesign* d, uint* kinds) {
        return Module1.dfk_desSetKinds(d, kinds);
    }
    public static unsafe int desSetLibrary(iDesign* d, char* libName) {
        return Module1.dfk_desSetLibrary(d, libName);
    }
    /// <summary>
    /// desSetLoadPath, desSetComment and desSetEndComment return nothing, so there is no status to
    /// check. desSetLibrary returns int.
    /// </summary>
    public static unsafe void desSetLoadPath(iDesign* d, char* path) {
        Module1.dfk_desSetLoadPath(d, path);
    }
    public static unsafe int desSetModificationCount(iDesign* d, int newCount) {
        return Module1.dfk_desSetModificationCount(d, newCount);
    }
    public static unsafe uint desSetSuperior(iDesign* d, uint superior) {
        return Module1.dfk_desSetSuperior(d, superior);
    }
    public static unsafe uint desSuperior(iDesign* d) {
        return Module1.dfk_desSuperior(d);
    }
    /// <summary>
    /// desWrite targets a native stream and desWriteToString an iSTRING*. Both pass isAutoSave as
    /// one byte.
    /// </summary>
    public static unsafe int desWrite(iDesign* d, _iobuf* stream, [MarshalAs(UnmanagedType.U1)] bool isAutoSave) {
        return Module1.dfk_desWrite(d, stream, isAutoSave);
    }
    public static unsafe int desWriteToString(iDesign* d, iSTRING* @string, [MarshalAs(UnmanagedType.U1)] bool isAutoSave) {
        return Module1.dfk_desWriteToString(d, @string, isAutoSave);
    }
    public static unsafe char* desComment(iDesign* d) {
        return Module1.dfk_desComment(d);
    }
    public static unsafe char* desEndComment(iDesign* d) {
        return Module1.dfk_desEndComment(d);
    }
    public static unsafe void desSetComment(iDesign* d, char* comm) {
        Module1.dfk_desSetComment(d, comm);
    }
    public static unsafe void desSetEndComment(iDesign* d, char* comm) {
        Module1.dfk_desSetEndComment(d, comm);
    }

    // kernel_debug
    public static unsafe int writeAllDesignsMemoryUsage(char* filename) {
        // filename is a raw char* path forwarded unchanged. writeDesignMemoryUsage also takes a
        // design name token.
        return Module1.dfk_writeAllDesignsMemoryUsage(filename);
    }
    public static unsafe int writeDesignMemoryUsage(uint design, char* filename) {
        return Module1.dfk_writeDesignMemoryUsage(design, filename);
    }

    // kernel_localization
    public static unsafe int forceSaveDesign(uint desName, iSTRING* source) {
        // forceSaveDesign, forceGetDesign and forceGetDesignLibrary take a design name plus an
        // iSTRING* and return int. desIsValid below takes the name alone and returns a one-byte
        // bool.
        return Module1.dfk_forceSaveDesign(desName, source);
    }
    public static unsafe int forceGetDesign(uint desName, iSTRING* source) {
        return Module1.dfk_forceGetDesign(desName, source);
    }
    public static unsafe int forceGetDesignLibrary(uint desName, iSTRING* name_out) {
        return Module1.dfk_forceGetDesignLibrary(desName, name_out);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool desIsValid(uint desName) {
        return Module1.dfk_desIsValid(desName);
    }

    // function OBJ
    public static unsafe char* funLibrary(FunObj* f) {
        // The fun* members mirror the des* ones for a FunObj*, such as getFunction supplies. One
        // difference: funSetComment returns int where desSetComment returns nothing.
        return Module1.dfk_funLibrary(f);
    }
    public static unsafe char* funLoadPath(FunObj* f) {
        return Module1.dfk_funLoadPath(f);
    }
    public static unsafe uint funLock(FunObj* f) {
        return Module1.dfk_funLock(f);
    }
    public static unsafe int funModificationCount(FunObj* f) {
        return Module1.dfk_funModificationCount(f);
    }
    public static unsafe int funSetLibrary(FunObj* f, char* libName) {
        return Module1.dfk_funSetLibrary(f, libName);
    }
    public static unsafe void funSetLoadPath(FunObj* f, char* path) {
        Module1.dfk_funSetLoadPath(f, path);
    }
    public static unsafe int funSetModificationCount(FunObj* f, int newCount) {
        return Module1.dfk_funSetModificationCount(f, newCount);
    }
    public static unsafe int funWrite(FunObj* f, _iobuf* stream) {
        return Module1.dfk_funWrite(f, stream);
    }
    public static unsafe char* funComment(FunObj* f) {
        return Module1.dfk_funComment(f);
    }
    public static unsafe int funSetComment(FunObj* f, char* comment) {
        return Module1.dfk_funSetComment(f, comment);
    }
    /// <summary>
    /// The function annotation members use the func prefix and take value as char*, whereas
    /// desAddAnnotation accepts a managed string and pins it.
    /// </summary>
    public static unsafe int funcAddAnnotation(FunObj* f, uint name, char* value) {
        return Module1.dfk_funcAddAnnotation(f, name, value);
    }
    public static unsafe int funcRemoveAnnotation(FunObj* f, uint name) {
        return Module1.dfk_funcRemoveAnnotation(f, name);
    }
    public static unsafe int funcGetAnnotation(FunObj* f, uint label, char** value_out) {
        return Module1.dfk_funcGetAnnotation(f, label, value_out);
    }
    public static unsafe int funcGetAllAnnotations(FunObj* f, char*** keysAndValues_out, int* nKeys) {
        return Module1.dfk_funcGetAllAnnotations(f, keysAndValues_out, nKeys);
    }
    public static unsafe int forceSaveFunction(uint funName, iSTRING* source) {
        return Module1.dfk_forceSaveFunction(funName, source);
    }
    public static unsafe int forceGetFunction(uint funName, iSTRING* source) {
        return Module1.dfk_forceGetFunction(funName, source);
    }
    public static unsafe int forceGetFunctionLibrary(uint funName, iSTRING* name_out) {
        return Module1.dfk_forceGetFunctionLibrary(funName, name_out);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool funIsValid(uint funName) {
        return Module1.dfk_funIsValid(funName);
    }

    // decl_utils
    public static unsafe void valueSetFree(ValueSet* vs) {
        // This returns nothing, and the wrapper leaves the caller's pointer variable unchanged.
        Module1.dfk_valueSetFree(vs);
    }
    public static unsafe iRule_s* currentRule(void* voidbci) {
        // voidbci is an untyped pointer that currentRuleName, lastError and makeErrorInternal also
        // take. This wrapper does not inspect it.
        return Module1.dfk_currentRule(voidbci);
    }
    public static unsafe uint currentRuleName(void* voidbci) {
        return Module1.dfk_currentRuleName(voidbci);
    }
    public static unsafe int decompose_fstate(uint fstate, int* state, uint* fname) {
        // decompose_fstate and decompose_sstate each take one uint and two caller-supplied output
        // pointers, and return an int status.
        return Module1.dfk_decompose_fstate(fstate, state, fname);
    }
    public static unsafe int decompose_sstate(uint sstate, int* state, int* offset) {
        return Module1.dfk_decompose_sstate(sstate, state, offset);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool hasRHS(iRule_s* rule) {
        return Module1.dfk_hasRHS(rule);
    }
    public static unsafe void inputPackFree(Input_Pack* ip) {
        Module1.dfk_inputPackFree(ip);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isActionRule(iRule_s* rule) {
        // The is*Rule predicates from here to isMethodRule each take one iRule_s* and return a
        // one-byte bool. The exceptions are isBaseRuleLabel, which takes a label, and
        // isDefaultedArg, which takes a name, an index and an argument list.
        return Module1.dfk_isActionRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool isBaseRuleLabel(uint label) {
        return Module1.dfk_isBaseRuleLabel(label);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isCachedRule(iRule_s* rule) {
        return Module1.dfk_isCachedRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isCanonicalRule(iRule_s* rule) {
        return Module1.dfk_isCanonicalRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isChildRule(iRule_s* rule) {
        return Module1.dfk_isChildRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isChildListRule(iRule_s* rule) {
        return Module1.dfk_isChildListRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isDefaultedArg(char* nameStr, int index, ArgList* args) {
        // index is forwarded with no bounds check against args.
        return Module1.dfk_isDefaultedArg(nameStr, index, args);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isDeletedRule(iRule_s* rule) {
        return Module1.dfk_isDeletedRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isExternalRule(iRule_s* rule) {
        return Module1.dfk_isExternalRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isGroupRule(iRule_s* rule) {
        return Module1.dfk_isGroupRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isInputRule(iRule_s* rule) {
        return Module1.dfk_isInputRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isLookupRule(iRule_s* rule) {
        return Module1.dfk_isLookupRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isModifiableRule(iRule_s* rule) {
        return Module1.dfk_isModifiableRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isPassiveRule(iRule_s* rule) {
        return Module1.dfk_isPassiveRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isParentRule(iRule_s* rule) {
        return Module1.dfk_isParentRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isPermanentRule(iRule_s* rule) {
        return Module1.dfk_isPermanentRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isPersistentRule(iRule_s* rule) {
        return Module1.dfk_isPersistentRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isPrivateRule(iRule_s* rule) {
        return Module1.dfk_isPrivateRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isProtectedRule(iRule_s* rule) {
        return Module1.dfk_isProtectedRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isPublicRule(iRule_s* rule) {
        return Module1.dfk_isPublicRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isShadowRule(iRule_s* rule) {
        return Module1.dfk_isShadowRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isSharedRule(iRule_s* rule) {
        return Module1.dfk_isSharedRule(rule);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isMethodRule(iRule_s* rule) {
        return Module1.dfk_isMethodRule(rule);
    }
    public static unsafe DF_Error* lastError(void* voidbci) {
        // This returns a DF_Error* for the given voidbci. makeErrorInternal and postError later in
        // the class use the same DF_Error* type.
        return Module1.dfk_lastError(voidbci);
    }

    // kernel_rule
    public static unsafe char* ruleFormula(iRule_s* r) {
        // ruleFormula and ruleFormulaWithComments call separate native functions, and both return
        // char* directly.
        return Module1.dfk_ruleFormula(r);
    }
    public static unsafe char* ruleFormulaWithComments(iRule_s* r) {
        return Module1.dfk_ruleFormulaWithComments(r);
    }
    public static unsafe char* ruleComment(iRule_s* r) {
        return Module1.dfk_ruleComment(r);
    }
    public static unsafe char* ruleBody(iRule_s* r) {
        return Module1.dfk_ruleBody(r);
    }
    public static unsafe int ruleAddAnnotation(iRule_s* rule, uint name, char* value) {
        return Module1.dfk_ruleAddAnnotation(rule, name, value);
    }
    public static unsafe int ruleGetAnnotation(iRule_s* rule, uint name, char** value) {
        // ruleGetAnnotation names its output value rather than value_out, but it is the same kind
        // of char** output slot as desGetAnnotation's.
        return Module1.dfk_ruleGetAnnotation(rule, name, value);
    }
    public static unsafe int ruleGetAllAnnotations(iRule_s* rule, char*** keysAndValues_out, int* nKeys) {
        return Module1.dfk_ruleGetAllAnnotations(rule, keysAndValues_out, nKeys);
    }
    public static unsafe int ruleParameters(iRule_s* rule, int* len_out, uint** names_out, char*** formulas_out) {
        // len_out, names_out and formulas_out are three separate output slots supplied by the
        // caller, of types int*, uint** and char***.
        return Module1.dfk_ruleParameters(rule, len_out, names_out, formulas_out);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ruleEqual(iRule_s* rule1, iRule_s* rule2) {
        return Module1.dfk_ruleEqual(rule1, rule2);
    }

    // kernel_part
    public static unsafe iDesign* partDesign(void* p) {
        // p is an untyped part pointer, as in every part* member in this class, so no type check
        // is possible at this boundary.
        return Module1.dfk_partDesign(p);
    }
    public static unsafe MemNut* partGetSize(MemNut* a, void* p) {
        // The native call receives a as its output argument, and nothing it returns is used.
        Module1.dfk_partGetSize(a, p);
        // The wrapper returns a, so the result is always the pointer the caller passed in.
        return a;
    }
    public static unsafe int partGetRule(void* p, uint label, iRule_s** result) {
        // This returns an int status and takes an iRule_s** result slot, unlike desGetRule, which
        // returns the pointer directly.
        return Module1.dfk_partGetRule(p, label, result);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool partHasMethod(void* p, uint label) {
        return Module1.dfk_partHasMethod(p, label);
    }
    public static unsafe Aarg_List* partInputs(void* p) {
        return Module1.dfk_partInputs(p);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool partIsSuppliedParameter(void* p, uint param) {
        return Module1.dfk_partIsSuppliedParameter(p, param);
    }
    public static unsafe char* partParamSource(void* p, int index) {
        // index is forwarded with no bounds check.
        return Module1.dfk_partParamSource(p, index);
    }

    // part
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool setUpdateLocked([MarshalAs(UnmanagedType.U1)] bool flag) {
        // setUpdateLocked takes and returns a one-byte bool, and updateLocked reads back without
        // arguments. Neither takes a part or design argument.
        return Module1.dfk_setUpdateLocked(flag);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool updateLocked() {
        return Module1.dfk_updateLocked();
    }

    // kernel_sclloader
    public static unsafe int compile_rule(uint parentDesign, uint ruleName, char* rule) {
        // compile_rule takes the parent design and rule name as uint tokens and the formula as
        // char*. delete_rule below takes the same two tokens.
        return Module1.dfk_compile_rule(parentDesign, ruleName, rule);
    }
    public static int delete_rule(uint parentDesign, uint ruleName) {
        return Module1.dfk_delete_rule(parentDesign, ruleName);
    }
    public static unsafe int revert_design(uint designName, iSTRING* source) {
        // The two revert_design overloads take the source as iSTRING* or as char*, and overload
        // resolution picks by pointer type. revertDesign earlier takes only the name.
        return Module1.dfk_revert_design(designName, source);
    }
    public static unsafe int revert_design(uint designName, char* source) {
        return Module1.dfk_revert_design(designName, source);
    }
    public static unsafe int updateFromString(iSTRING* source, uint* changes, uint intendedDesign) {
        // changes is forwarded as a raw uint* and intendedDesign as a token.
        return Module1.dfk_updateFromString(source, changes, intendedDesign);
    }

    // kernel_model_io
    public static unsafe int exportModel(void* p, _iobuf* stream) {
        // exportModel is overloaded on its second argument, a native stream or a file name.
        // exportModelToString takes an iSTRING* instead.
        return Module1.dfk_exportModel(p, stream);
    }
    public static unsafe int exportModel(void* p, char* filename) {
        return Module1.dfk_exportModel(p, filename);
    }
    public static unsafe int exportModelToString(void* rootPart, iSTRING* str) {
        return Module1.dfk_exportModelToString(rootPart, str);
    }

    // kernel_profile
    public static int printCache() {
        // printCache, clearHitCounts and cacheClearAll take no arguments, while writeHitCounts and
        // writeDynamicRules take a destination.
        return Module1.dfk_printCache();
    }
    public static unsafe int writeDynamicRules(void* part, iSTRING* source) {
        // This takes a part and an iSTRING*. loadDynamicRules later takes a part and a managed
        // string of rule text.
        return Module1.dfk_writeDynamicRules(part, source);
    }
    public static int clearHitCounts() {
        return Module1.dfk_clearHitCounts();
    }
    public static unsafe int writeHitCounts(char* filename) {
        return Module1.dfk_writeHitCounts(filename);
    }

    // kernel_color
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool colorExists(char* name) {
        // The color members come in a double set and an int set: colorAdd/colorAddInt,
        // colorHasRgb/colorHasRgbInt and the two conversion pairs. Neither set checks the range of
        // component values.
        return Module1.dfk_colorExists(name);
    }
    public static unsafe int colorAdd(char* name, double r, double g, double b) {
        return Module1.dfk_colorAdd(name, r, g, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool colorHasRgb(double r, double g, double b) {
        return Module1.dfk_colorHasRgb(r, g, b);
    }
    public static unsafe int colorIsl2Rgb(char* isl_name, double* r, double* g, double* b) {
        // r, g and b are three separate output slots. colorRgb2Isl takes the components by value
        // and a char** slot for the name.
        return Module1.dfk_colorIsl2Rgb(isl_name, r, g, b);
    }
    public static unsafe int colorRgb2Isl(double r, double g, double b, char** isl_name) {
        return Module1.dfk_colorRgb2Isl(r, g, b, isl_name);
    }
    public static unsafe int colorAddInt(char* name, int r, int g, int b) {
        return Module1.dfk_colorAddInt(name, r, g, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool colorHasRgbInt(int r, int g, int b) {
        return Module1.dfk_colorHasRgbInt(r, g, b);
    }
    public static unsafe int colorIsl2RgbInt(char* isl_name, int* r, int* g, int* b) {
        return Module1.dfk_colorIsl2RgbInt(isl_name, r, g, b);
    }
    public static unsafe int colorRgb2IslInt(int r, int g, int b, char** isl_name) {
        return Module1.dfk_colorRgb2IslInt(r, g, b, isl_name);
    }

    // kernel_event
    public static int raiseSystemEvent(SYSTEM_EVENT_CODE eventCode) {
        // raiseSystemEvent takes a typed SYSTEM_EVENT_CODE, while raiseProjectEvent takes a raw
        // uint code plus a world part and a Value*.
        return Module1.dfk_raiseSystemEvent(eventCode);
    }
    public static unsafe int raiseProjectEvent(void* worldPart, uint eventCode, Value* rv) {
        return Module1.dfk_raiseProjectEvent(worldPart, eventCode, rv);
    }

    // kernel_host
    public static unsafe char* majorVersion() {
        // The four version parts and the build date each come back as a separate char* from native
        // code. None is combined or cached here.
        return Module1.dfk_majorVersion();
    }
    public static unsafe char* minorVersion() {
        return Module1.dfk_minorVersion();
    }
    public static unsafe char* patchVersion() {
        return Module1.dfk_patchVersion();
    }
    public static unsafe char* buildVersion() {
        return Module1.dfk_buildVersion();
    }
    public static unsafe char* kernelBuildDateString() {
        return Module1.dfk_kernelBuildDateString();
    }

    // kernel_malloc
    public static unsafe void* calloc(int n, uint size) {
        // The allocation wrappers pass sizes through unchanged. calloc takes an int count and a
        // uint element size, so any overflow of count times size is left to the native side.
        return Module1.dfk_calloc(n, size);
    }
    public static unsafe void free(void* ptr) {
        // free returns nothing, and the wrapper leaves the caller's pointer variable unchanged.
        Module1.dfk_free(ptr);
    }
    public static unsafe void* malloc(uint size) {
        return Module1.dfk_malloc(size);
    }
    public static unsafe void* malloc_area(uint size, int id) {
        // The _area variants add an int id. pointerInArea takes a pointer and an int id, and calls
        // Module1.pointerInArea without the dfk_ prefix.
        return Module1.dfk_malloc_area(size, id);
    }
    public static unsafe void* calloc_area(int n, uint size, int id) {
        return Module1.dfk_calloc_area(n, size, id);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool pointerInArea(void* ptr, int id) {
        return Module1.pointerInArea(ptr, id);
    }
    public static unsafe int printMemoryStats(char* filename) {
        return Module1.dfk_printMemoryStats(filename);
    }
    public static unsafe char* strdup(iSTRING* str) {
        // strdup has two overloads, one for iSTRING* and one for char*, both calling dfk_strdup.
        // StrDup below adds a managed string form.
        return Module1.dfk_strdup(str);
    }
    public static unsafe char* strdup(char* str) {
        return Module1.dfk_strdup(str);
    }
    public static unsafe char* StrDup(string str) {
        // str is pinned only for the native call, so the pinned address is invalid once this
        // method returns. The char* returned is whatever dfk_strdup gives back. loadDynamicRules
        // uses this to pass its built text to native code.
        fixed (char* s = str) {
            return Module1.dfk_strdup(s);
        }
    }

    // kernel_type
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool typeMatch(DF_type a, DF_type b) {
        // typeMatch, typeCompat and typeCompatWithNoValue take DF_type by value, and each calls a
        // different native test.
        return Module1.dfk_typeMatch(a, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool typeCompat(DF_type a, DF_type b) {
        return Module1.dfk_typeCompat(a, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool typeCompatWithNoValue(DF_type a, DF_type b) {
        return Module1.dfk_typeCompatWithNoValue(a, b);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool typeCoerce(Value* val, DF_type type) {
        return Module1.dfk_typeCoerce(val, type);
    }
    public static unsafe DF_type* typeFromToken(DF_type* a, uint tok) {
        // The native call receives a as its output, and nothing it returns is used as the result.
        Module1.dfk_typeFromToken(a, tok);
        // The method returns a, the caller's DF_type storage, as partGetSize does with its MemNut.
        return a;
    }
    public static uint typeToken(DF_type type) {
        // typeToken takes a DF_type value and returns a uint token, the reverse shape of
        // typeFromToken.
        return Module1.dfk_typeToken(type);
    }

    // kernel_user_api
    public static unsafe int callHostCommandStartedCallback(char* cmdname) {
        // The three host command callbacks take the command name as char*. Only the aborted form
        // also forwards an error code.
        return Module1.dfk_callHostCommandStartedCallback(cmdname);
    }
    public static unsafe int callHostCommandEndedCallback(char* cmdname) {
        return Module1.dfk_callHostCommandEndedCallback(cmdname);
    }
    public static unsafe int callHostCommandAbortedCallback(char* cmdname, int errcode) {
        return Module1.dfk_callHostCommandAbortedCallback(cmdname, errcode);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool designIsAvail(uint name, [MarshalAs(UnmanagedType.U1)] bool searchp) {
        // searchp is passed as one byte. hasDesign and hasDesignEx take no such flag.
        return Module1.dfk_designIsAvail(name, searchp);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool hasDesign(uint name) {
        return Module1.dfk_hasDesign(name);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool hasDesignEx(uint name, iDesign** des_out) {
        return Module1.dfk_hasDesignEx(name, des_out);
    }
    public static int hasFunction(uint name) {
        // hasFunction returns int, not bool, unlike hasDesign above.
        return Module1.dfk_hasFunction(name);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool hostIsMDI() {
        return Module1.dfk_hostIsMDI();
    }
    public static unsafe void* worldPart() {
        // This returns the world part as an untyped pointer, the same void* type that
        // raiseProjectEvent takes as worldPart.
        return Module1.dfk_worldPart();
    }
    public static unsafe uint* refChainFromTo(void* fromPart, void* toPart) {
        return Module1.dfk_refChainFromTo(fromPart, toPart);
    }
    public static unsafe int getPreference(char* moduleIdentifier, char* majorRelease, char* identifier, Value* value_out) {
        // getPreference has a value_out slot, and setPreference adds a perUser flag marshalled as
        // one byte. Both take the same three identifying strings.
        return Module1.dfk_getPreference(moduleIdentifier, majorRelease, identifier, value_out);
    }
    public static unsafe int setPreference(char* moduleIdentifier, char* majorRelease, char* identifier, [MarshalAs(UnmanagedType.U1)] bool perUser, Value* val) {
        return Module1.dfk_setPreference(moduleIdentifier, majorRelease, identifier, perUser, val);
    }

    // kernel_value
    public static unsafe int valcpy(Value* from, Value* to) {
        // valcpy and valref take the same from/to pair but call different native functions.
        // Neither wrapper frees or clears from.
        return Module1.dfk_valcpy(from, to);
    }
    public static unsafe int valref(Value* from, Value* to) {
        return Module1.dfk_valref(from, to);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool valueEqual(Value* a, Value* b, int* err) {
        return Module1.dfk_valueEqual(a, b, err);
    }
    public static unsafe void valueFree(Value* val) {
        // valueFree returns nothing while valueFreeContents returns int. They are separate native
        // calls.
        Module1.dfk_valueFree(val);
    }
    public static unsafe int valueFreeContents(Value* val) {
        return Module1.dfk_valueFreeContents(val);
    }
    public static unsafe char* valueString(Value* val) {
        return Module1.dfk_valueString(val);
    }
    public static unsafe Value* valcpy_Area(Value* v, int area) {
        return Module1.dfk_valcpy_Area(v, area);
    }
    public static unsafe uint valueSizeofData(Value* val) {
        return Module1.dfk_valueSizeofData(val);
    }
    public static unsafe DList* listAdd_area(DList* plist, Value* item, int area) {
        // Several list wrappers keep the dfk_ prefix in their C# names (dfk_listCopy, dfk_listAdd,
        // dfk_listPush, dfk_listMake), while listAdd_area and the rest drop it.
        return Module1.dfk_listAdd_area(plist, item, area);
    }
    public static unsafe DList* dfk_listCopy(DList* plist, int area) {
        return Module1.dfk_listCopy(plist, area);
    }
    public static unsafe DList* listCopyVolatile(DList* plist) {
        return Module1.dfk_listCopyVolatile(plist);
    }
    public static unsafe int getParam(uint name, DList* plist, Value* val) {
        return Module1.dfk_getParam(name, plist, val);
    }
    public static unsafe int splitPlist(DList* plist, int area, DList** keys_out, DList** values_out) {
        return Module1.dfk_splitPlist(plist, area, keys_out, values_out);
    }
    public static unsafe DList* dfk_listAdd(DList* plist, Value* item) {
        return Module1.dfk_listAdd(plist, item);
    }
    public static unsafe DList* listAppend(DList* a, DList* b) {
        return Module1.dfk_listAppend(a, b);
    }
    public static unsafe DList* listButLast(DList* plist) {
        return Module1.dfk_listButLast(plist);
    }
    public static unsafe int listFree(DList* plist) {
        return Module1.dfk_listFree(plist);
    }
    public static unsafe DList* listLast(DList* plist) {
        return Module1.dfk_listLast(plist);
    }
    public static unsafe int listLength(DList* plist) {
        return Module1.dfk_listLength(plist);
    }
    public static unsafe Value* listNth(int n, DList* plist) {
        // n comes before the list here, the reverse of listSub's list-first order, and it is not
        // range-checked.
        return Module1.dfk_listNth(n, plist);
    }
    public static unsafe DList* listPop(DList* plist, Value* element) {
        // element is forwarded as the output slot, and the DList* returned is the native result.
        return Module1.dfk_listPop(plist, element);
    }
    public static unsafe DList* dfk_listPush(DList* plist, Value* item, int area) {
        return Module1.dfk_listPush(plist, item, area);
    }
    public static unsafe DList* dfk_listMake(Value* item, int area) {
        return Module1.dfk_listMake(item, area);
    }
    public static unsafe DList* listReverse(DList* plist) {
        return Module1.dfk_listReverse(plist);
    }
    public static unsafe DList* listSub(DList* plist, int i1, int i2) {
        return Module1.dfk_listSub(plist, i1, i2);
    }

    // error_intern_item
    public static unsafe char* error_string(int errcode) {
        // This takes an int code and returns a char* from native code. setLastErrorCode and
        // getLastErrorCode below also use int codes.
        return Module1.dfk_error_string(errcode);
    }

    // kernel_value
    public static unsafe DF_Error* makeErrorInternal(void* voidbci, int error_type) {
        return Module1.dfk_makeErrorInternal(voidbci, error_type);
    }
    public static unsafe int moveError(Value* from, Value* to) {
        return Module1.dfk_moveError(from, to);
    }
    public static unsafe int pasteError(Value* val) {
        return Module1.dfk_pasteError(val);
    }
    public static unsafe int postError(DF_Error* error) {
        return Module1.dfk_postError(error);
    }
    public static unsafe int userError(char* title, char* message, Value* val) {
        return Module1.dfk_userError(title, message, val);
    }
    public static void clearErrorMessage() {
        Module1.dfk_clearErrorMessage();
    }
    public static unsafe void EPrintf(string message) {
        // message is pinned only while dfk_EPrintf runs, and a null message gives a null pointer
        // to the native call.
        fixed (char* m = message) {
            Module1.dfk_EPrintf(m);
        }
    }
    public static unsafe int appendErrorMessage(char* msg) {
        return Module1.dfk_appendErrorMessage(msg);
    }
    public static unsafe char* getErrorMessage() {
        return Module1.dfk_getErrorMessage();
    }
    public static int clearExtraErrorInfo() {
        return Module1.dfk_clearExtraErrorInfo();
    }
    public static unsafe int appendExtraErrorInfo(char* info) {
        return Module1.dfk_appendExtraErrorInfo(info);
    }
    public static int setLastErrorCode(int errCode) {
        return Module1.dfk_setLastErrorCode(errCode);
    }

    // kernel_func
    public static unsafe int getExtraErrorInfo(char*** info_out) {
        // info_out is a char*** output slot, while getLastErrorCode below takes nothing.
        return Module1.dfk_getExtraErrorInfo(info_out);
    }
    public static int getLastErrorCode() {
        return Module1.dfk_getLastErrorCode();
    }

    // kernel_slc_link
    public static unsafe int createBinaryFile(uint includeSource, uint* designs, uint* designAnnotations, uint* ruleAnnotations, uint* functions, uint* functionAnnotations, uint* types, uint* typeAnnotations, char* userText, char* outfile) {
        // Every list argument is a raw uint*, userText and outfile are char*, and includeSource is
        // a uint, not a bool.
        return Module1.dfk_createBinaryFile(includeSource, designs, designAnnotations, ruleAnnotations, functions, functionAnnotations, types, typeAnnotations, userText, outfile);
    }

    // kernel_utils
    public static unsafe int freeArgList(ArgList* argList) {
        return Module1.dfk_freeArgList(argList);
    }
    public static unsafe int hasBeenComputed(void* p, uint label) {
        return Module1.dfk_hasBeenComputed(p, label);
    }
    public static unsafe int readBinaryFile(_iobuf* stream, uint name, uint objType, char* libname, iCharacterEncodingType encoding, void* extraInfo) {
        return Module1.dfk_readBinaryFile(stream, name, objType, libname, encoding, extraInfo);
    }
    public static unsafe int readBinaryNames(_iobuf* stream, uint** designNames, long** designLocs, uint** functionNames, long** functionLocs) {
        // There are four output slots: two uint** name arrays and two long** location arrays, one
        // pair for designs and one for functions.
        return Module1.dfk_readBinaryNames(stream, designNames, designLocs, functionNames, functionLocs);
    }

    // refchain/refchain
    public static unsafe uint* canonRef(uint* refchain) {
        // The refchain members work on uint* chains. convertToRefChain returns a status with an
        // output slot, while makeRefChain returns the chain directly.
        return Module1.dfk_canonRef(refchain);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isCanonicalRef(uint* refchain) {
        return Module1.dfk_isCanonicalRef(refchain);
    }
    public static unsafe int convertToRefChain(char* refString, uint** refChain_out) {
        return Module1.dfk_convertToRefChain(refString, refChain_out);
    }
    public static unsafe uint* makeRefChain(char* @string) {
        return Module1.dfk_makeRefChain(@string);
    }
    public static unsafe uint* refChainFromRoot(uint* fullRef) {
        return Module1.dfk_refChainFromRoot(fullRef);
    }

    // TList ADT
    public static unsafe int stringArrayToTlist(char** strings, uint** tlist_out) {
        // The tlist wrappers forward uint* lists unchanged. The list-returning ones give back the
        // native uint* result, and several take a single item as a uint.
        return Module1.dfk_stringArrayToTlist(strings, tlist_out);
    }
    public static unsafe uint* tlistAdd(uint* plist, uint item) {
        return Module1.dfk_tlistAdd(plist, item);
    }
    public static unsafe uint* tlistAddFree(uint* plist, uint item) {
        return Module1.dfk_tlistAddFree(plist, item);
    }
    public static unsafe uint* tlistAppend(uint* list1, uint* list2) {
        return Module1.dfk_tlistAppend(list1, list2);
    }
    public static unsafe uint* tlistButlast(uint* plist) {
        return Module1.dfk_tlistButlast(plist);
    }
    public static unsafe int tlistEqual(uint* set1, uint* set2) {
        // tlistEqual and tlistEql are two separate native tests returning int. tlistMember returns
        // a one-byte bool instead.
        return Module1.dfk_tlistEqual(set1, set2);
    }
    public static unsafe int tlistEql(uint* set1, uint* set2) {
        return Module1.dfk_tlistEql(set1, set2);
    }
    public static unsafe uint tlistLast(uint* plist) {
        return Module1.dfk_tlistLast(plist);
    }
    public static unsafe uint* tlistCreate() {
        return Module1.dfk_tlistCreate();
    }
    public static unsafe uint* tlistCopy(uint* plist) {
        return Module1.dfk_tlistCopy(plist);
    }
    public static unsafe void tlistCopyTo(uint* from, uint* to) {
        Module1.dfk_tlistCopyTo(from, to);
    }
    public static unsafe int tlistLength(uint* plist) {
        return Module1.dfk_tlistLength(plist);
    }
    public static unsafe int tlistLookup(uint* plist, uint item) {
        return Module1.dfk_tlistLookup(plist, item);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool tlistMember(uint* set, uint item) {
        return Module1.dfk_tlistMember(set, item);
    }
    public static unsafe int tlistOrderedSubset(uint* set, uint* sub) {
        return Module1.dfk_tlistOrderedSubset(set, sub);
    }
    public static unsafe int tlistPosition(uint* plist, uint item) {
        return Module1.dfk_tlistPosition(plist, item);
    }
    public static unsafe uint* tlistPush(uint* plist, uint item) {
        return Module1.dfk_tlistPush(plist, item);
    }
    public static unsafe uint* tlistRemove(uint* set, uint item) {
        return Module1.dfk_tlistRemove(set, item);
    }
    public static unsafe uint* tlistDiff(uint* set, uint* sub) {
        return Module1.dfk_tlistDiff(set, sub);
    }
    public static unsafe uint* tlistInter(uint* set1, uint* set2) {
        return Module1.dfk_tlistInter(set1, set2);
    }
    public static unsafe int tlistInterp(uint* set1, uint* set2) {
        return Module1.dfk_tlistInterp(set1, set2);
    }
    public static unsafe uint* tlistSort(uint* plist) {
        return Module1.dfk_tlistSort(plist);
    }
    public static unsafe int tlistSubset(uint* set, uint* sub) {
        return Module1.dfk_tlistSubset(set, sub);
    }
    public static unsafe uint* tlistUnion(uint* set1, uint* set2) {
        return Module1.dfk_tlistUnion(set1, set2);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool designIsaKindOf(uint designName, uint kindName) {
        // designIsaKindOf takes two name tokens, unlike desIsaKindOf, which takes an iDesign*.
        return Module1.dfk_designIsaKindOf(designName, kindName);
    }
    public static int designHasRule(uint designName, uint ruleName) {
        return Module1.dfk_designHasRule(designName, ruleName);
    }
    public static int deleteDesign(uint name, [MarshalAs(UnmanagedType.U1)] bool recursive) {
        // recursive is passed as one byte.
        return Module1.dfk_deleteDesign(name, recursive);
    }
    public static unsafe int partChildrenList(void* p, Value* v, void* bci) {
        // v is the Value* output slot and bci is untyped.
        return Module1.dfk_partChildrenList(p, v, bci);
    }
    public static unsafe uint partDesignToken(void* p) {
        return Module1.dfk_partDesignToken(p);
    }
    public static unsafe Value* partNameString(void* p) {
        return Module1.dfk_partNameString(p);
    }
    public static unsafe int partParamIndex(void* p, uint name) {
        return Module1.dfk_partParamIndex(p, name);
    }
    public static unsafe int invalidatePart(void* p, void* modifyingPart, void* reserved) {
        return Module1.dfk_invalidatePart(p, modifyingPart, reserved);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool partIsDescendant(void* p1, void* p2) {
        return Module1.dfk_partIsDescendant(p1, p2);
    }
    public static unsafe void* partCommonParent(void* p1, void* p2) {
        return Module1.dfk_partCommonParent(p1, p2);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool partOrAncestorIsAKindOf(void* p, uint d) {
        return Module1.dfk_partOrAncestorIsAKindOf(p, d);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool partOrAncestorIsDesign(void* p, uint d) {
        return Module1.dfk_partOrAncestorIsDesign(p, d);
    }
    public static unsafe int recursivePartLevels(void* p, uint d) {
        return Module1.dfk_recursivePartLevels(p, d);
    }
    public static unsafe int addLibraryToPath(char* libName) {
        return Module1.dfk_addLibraryToPath(libName);
    }
    public static unsafe int addOpenStream(_iobuf* stream, char* path, int mode, int isDFA) {
        // mode and isDFA are plain ints here, not bools.
        return Module1.dfk_addOpenStream(stream, path, mode, isDFA);
    }
    public static int closeAllStreams() {
        return Module1.dfk_closeAllStreams();
    }
    public static unsafe int closeStream(_iobuf* stream) {
        return Module1.dfk_closeStream(stream);
    }
    public static unsafe char** definedLibraries() {
        // This returns a char** array straight from native code. getAllDesigns, getAllFunctions,
        // librarySearchPath and the getDesignsIn* members return the same type.
        return Module1.dfk_definedLibraries();
    }
    public static unsafe int deleteLibrary(char* libName) {
        return Module1.dfk_deleteLibrary(libName);
    }
    public static unsafe char** getAllDesigns() {
        return Module1.dfk_getAllDesigns();
    }
    public static unsafe char** getAllFunctions() {
        return Module1.dfk_getAllFunctions();
    }
    public static unsafe char* getCurrentDirectory() {
        return Module1.dfk_getCurrentDirectory();
    }
    public static unsafe int addDesign(uint designName, int mixinsCount, uint* mixins) {
        // mixinsCount is forwarded separately from mixins, and the wrapper does not check it
        // against the array.
        return Module1.dfk_addDesign(designName, mixinsCount, mixins);
    }
    public static unsafe char** getDesignsInDirectory(char* dir) {
        return Module1.dfk_getDesignsInDirectory(dir);
    }
    public static unsafe char** getDesignsInLibs(char** libNames) {
        return Module1.dfk_getDesignsInLibs(libNames);
    }
    public static unsafe int insertLibraryInPath(char* libName, int pos) {
        // pos is forwarded with no range check.
        return Module1.dfk_insertLibraryInPath(libName, pos);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isDefinedLibrary(char* libName) {
        return Module1.dfk_isDefinedLibrary(libName);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isLibraryInPath(char* libName) {
        return Module1.dfk_isLibraryInPath(libName);
    }
    public static unsafe int isInPath(char* dir) {
        return Module1.dfk_isInPath(dir);
    }
    public static unsafe int libraryPositionInPath(char* libName) {
        return Module1.dfk_libraryPositionInPath(libName);
    }
    public static unsafe char** librarySearchPath() {
        return Module1.dfk_librarySearchPath();
    }
    public static unsafe char* pathForNewDesign(uint nameToken, char* nameStr) {
        return Module1.dfk_pathForNewDesign(nameToken, nameStr);
    }
    public static unsafe int rescanLibrary(char* libName) {
        return Module1.dfk_rescanLibrary(libName);
    }
    public static unsafe int removeOpenStream(_iobuf* stream) {
        return Module1.dfk_removeOpenStream(stream);
    }
    public static unsafe int removePath(char* libName) {
        return Module1.dfk_removePath(libName);
    }
    public static int saveDesign(uint name, [MarshalAs(UnmanagedType.U1)] bool isAutoSave) {
        return Module1.dfk_saveDesign(name, isAutoSave);
    }
    public static int saveFunction(uint name) {
        return Module1.dfk_saveFunction(name);
    }
    public static int saveLog() {
        return Module1.dfk_saveLog();
    }
    public static unsafe int setLibrarySearchPath(char** libAndDirNames, [MarshalAs(UnmanagedType.U1)] bool recordIt) {
        // recordIt is passed as one byte, and libAndDirNames is a raw char** array.
        return Module1.dfk_setLibrarySearchPath(libAndDirNames, recordIt);
    }
    public static unsafe int setStandardLibraries(char** libs) {
        return Module1.dfk_setStandardLibraries(libs);
    }
    public static unsafe int updateDFT(char* dir) {
        return Module1.dfk_updateDFT(dir);
    }
    public static int updateSearchPath() {
        return Module1.dfk_updateSearchPath();
    }
    public static unsafe void writeDFAHeader(_iobuf* stream, iCharacterEncodingType encoding) {
        Module1.dfk_writeDFAHeader(stream, encoding);
    }
    public static int cacheClearAll() {
        return Module1.dfk_cacheClearAll();
    }
    public static unsafe int getShadowSaved(bool* flag_out) {
        // getShadowSaved uses a raw bool* output, while setShadowSaved passes its flag by value as
        // one byte.
        return Module1.dfk_getShadowSaved(flag_out);
    }
    public static int setShadowSaved([MarshalAs(UnmanagedType.U1)] bool flag) {
        return Module1.dfk_setShadowSaved(flag);
    }
    public static unsafe int deleteDynamicRule(uint* @ref) {
        return Module1.dfk_deleteDynamicRule(@ref);
    }
    public static unsafe int modifyRule2(void* p, uint label, char* newFormula, [MarshalAs(UnmanagedType.U1)] bool keepParameterFlag, [MarshalAs(UnmanagedType.U1)] bool addParentFlag) {
        // keepParameterFlag and addParentFlag are both passed as single bytes, and newFormula is a
        // raw char*.
        return Module1.dfk_modifyRule2(p, label, newFormula, keepParameterFlag, addParentFlag);
    }

    // kernel_files
    public static unsafe int closeDirectory(OPENDIR* opendir) {
        // OPENDIR* values are caller-supplied. openDirectory takes one along with a path and
        // extension, and nextFile, rewindDirectory, mergeDirectories and closeDirectory take one
        // afterwards.
        return Module1.dfk_closeDirectory(opendir);
    }
    public static unsafe char* isLibraryDirectory(char* dir) {
        return Module1.dfk_isLibraryDirectory(dir);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isLockedLibrary(char* libName) {
        return Module1.dfk_isLockedLibrary(libName);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool isSystemLibrary(char* libName) {
        return Module1.dfk_isSystemLibrary(libName);
    }
    public static unsafe int mergeDirectories(OPENDIR* dir1, OPENDIR* dir2) {
        return Module1.dfk_mergeDirectories(dir1, dir2);
    }
    public static unsafe char* nextFile(OPENDIR* opendir, int format) {
        return Module1.dfk_nextFile(opendir, format);
    }
    public static unsafe int openFile(char* path, char* baseMode, _iobuf** stream_out, iCharacterEncodingType* encoding_out) {
        // openFile and openDefignFile share a signature with two output slots, a stream and an
        // encoding, but call separate native functions.
        return Module1.dfk_openFile(path, baseMode, stream_out, encoding_out);
    }
    public static unsafe int openDefignFile(char* path, char* baseMode, _iobuf** stream_out, iCharacterEncodingType* encoding_out) {
        return Module1.dfk_openDefignFile(path, baseMode, stream_out, encoding_out);
    }
    public static unsafe int openDirectory(char* path, char* ext, OPENDIR* opendir) {
        return Module1.dfk_openDirectory(path, ext, opendir);
    }
    public static unsafe int rewindDirectory(OPENDIR* dir) {
        return Module1.dfk_rewindDirectory(dir);
    }
    public static unsafe int tmpclose(_iobuf* tmpstream, char* fileName) {
        return Module1.dfk_tmpclose(tmpstream, fileName);
    }
    public static unsafe void tmpdir(iSTRING* a) {
        Module1.dfk_tmpdir(a);
    }
    public static unsafe _iobuf* tmpfile(char* fileName, [MarshalAs(UnmanagedType.U1)] bool binary) {
        // binary is passed as one byte, and the returned stream pointer is the native result.
        // tmpclose takes a stream and a file name.
        return Module1.dfk_tmpfile(fileName, binary);
    }

    // kernel_libraries
    public static unsafe int getLibraryFor(uint desOrFuncName, uint objectType, char** libName_out) {
        // desOrFuncName is a uint token, objectType a uint and libName_out a char** slot.
        return Module1.dfk_getLibraryFor(desOrFuncName, objectType, libName_out);
    }
    public static unsafe int addDesignToLibrary(uint d, char* libName) {
        return Module1.dfk_addDesignToLibrary(d, libName);
    }
    public static unsafe int addFunctionToLibrary(uint d, char* libName) {
        return Module1.dfk_addFunctionToLibrary(d, libName);
    }
    public static unsafe int libraryPrettyName(char* libName, char** prettyName_out) {
        // The library getters from here to libraryGetInstantiatedDesigns share one shape: a
        // library name first, an output slot last, and an int return.
        return Module1.dfk_libraryPrettyName(libName, prettyName_out);
    }
    public static unsafe int libraryLocationDescription(char* libName, char** locDesc_out) {
        return Module1.dfk_libraryLocationDescription(libName, locDesc_out);
    }
    public static unsafe int libraryIsLocked(char* libName, bool* isLocked) {
        // isLocked is a raw bool* here, while isLockedLibrary earlier returns the answer as a
        // one-byte bool.
        return Module1.dfk_libraryIsLocked(libName, isLocked);
    }
    public static unsafe int libraryIsSystem(char* libName, bool* isSystem) {
        return Module1.dfk_libraryIsSystem(libName, isSystem);
    }
    public static unsafe int libraryType(char* libName, char** libType_out) {
        return Module1.dfk_libraryType(libName, libType_out);
    }
    public static unsafe int libraryHelpId(char* libName, char** helpId_out) {
        return Module1.dfk_libraryHelpId(libName, helpId_out);
    }
    public static unsafe int libraryResourceAssembly(char* libName, char** resourceAssembly_out) {
        return Module1.dfk_libraryResourceAssembly(libName, resourceAssembly_out);
    }
    public static unsafe int libraryResourceCollection(char* libName, char** resourceCollection_out) {
        return Module1.dfk_libraryResourceCollection(libName, resourceCollection_out);
    }
    public static unsafe int libraryGetAllNames(char* libName, uint objType, char*** names_out) {
        return Module1.dfk_libraryGetAllNames(libName, objType, names_out);
    }
    public static unsafe int libraryGetActiveNames(char* libName, uint objType, char*** names_out) {
        return Module1.dfk_libraryGetActiveNames(libName, objType, names_out);
    }
    public static unsafe int libraryGetLoadedNames(char* libName, uint objType, char*** names_out) {
        return Module1.dfk_libraryGetLoadedNames(libName, objType, names_out);
    }
    public static unsafe int libraryGetInstantiatedDesigns(char* libName, char*** names_out) {
        return Module1.dfk_libraryGetInstantiatedDesigns(libName, names_out);
    }
    public static unsafe int removeDesignFromLibrary(uint d, char* libName) {
        return Module1.dfk_removeDesignFromLibrary(d, libName);
    }
    public static unsafe int removeFunctionFromLibrary(uint d, char* libName) {
        return Module1.dfk_removeFunctionFromLibrary(d, libName);
    }
    public static unsafe int libraryDefinedForAllUsers(char* libName, bool* isAllUsers) {
        return Module1.dfk_libraryDefinedForAllUsers(libName, isAllUsers);
    }
    public static unsafe int libraryDefinedForProduct(char* libName, char** product_out) {
        return Module1.dfk_libraryDefinedForProduct(libName, product_out);
    }
    public static unsafe int libraryDefinedForProductVersion(char* libName, char** version_out) {
        return Module1.dfk_libraryDefinedForProductVersion(libName, version_out);
    }
    public static unsafe int librarySetDefinedForAllUsers(char* libName, [MarshalAs(UnmanagedType.U1)] bool isAllUsers) {
        // The setters take the value as an argument and return int. isAllUsers is passed as one
        // byte.
        return Module1.dfk_librarySetDefinedForAllUsers(libName, isAllUsers);
    }
    public static unsafe int librarySetDefinedForProduct(char* libName, char* product) {
        return Module1.dfk_librarySetDefinedForProduct(libName, product);
    }
    public static unsafe int librarySetDefinedForProductVersion(char* libName, char* version) {
        return Module1.dfk_librarySetDefinedForProductVersion(libName, version);
    }

    // kernel_searching_scanner
    public static unsafe int scannerGetDesignLoadPath(uint desName, iSTRING* path_out) {
        return Module1.dfk_scannerGetDesignLoadPath(desName, path_out);
    }
    public static unsafe int scannerGetFunctionLoadPath(uint funName, iSTRING* path_out) {
        return Module1.dfk_scannerGetFunctionLoadPath(funName, path_out);
    }
    public static int scannerGetDesignMixins(uint desName, ref IEnumerable<uint> names_out) {
        // Unlike the pointer-based output slots elsewhere, this member and the two annotation
        // members pass a managed collection by ref, so the callee can replace the caller's
        // reference.
        return Module1.dfk_scannerGetDesignMixins(desName, ref names_out);
    }
    public static int scannerGetDesignAnnotations(uint desName, ref IDictionary<uint, string> annotations_out) {
        return Module1.dfk_scannerGetDesignAnnotations(desName, ref annotations_out);
    }
    public static int scannerGetFunctionAnnotations(uint funName, ref IDictionary<uint, string> annotations_out) {
        return Module1.dfk_scannerGetFunctionAnnotations(funName, ref annotations_out);
    }
    public static unsafe int scannerGetDesignIsLocked(uint desName, bool* isLocked_out) {
        // isLocked_out is a raw bool* output slot.
        return Module1.dfk_scannerGetDesignIsLocked(desName, isLocked_out);
    }
    public static unsafe int scannerGetFunctionIsLocked(uint funName, bool* isLocked_out) {
        return Module1.dfk_scannerGetFunctionIsLocked(funName, isLocked_out);
    }

    // decl_utils
    public static unsafe Value* getArg(void* voidbci, uint name, int index, void* p, ArgList* args) {
        // This is the only forwarding wrapper whose target is not in Module1. It calls
        // CFunc.GetArg in the kernel namespace and returns its Value* as is.
        Value* a = Autodesk.Intent.Kernel.CFunc.GetArg(voidbci, name, index, p, args);
        return a;
    }

    // settings
    public static IEnumerable<Autodesk.Intent.LibrarySpec> readLibraryDefinitions() {
        // Builds one LibrarySpec per name the settings report. It reads the defined library names,
        // looks up each spec, keys it by name in a dictionary and returns the dictionary's values.
        // An empty name array gives an empty result.
        int a;
        string[] b;
        Dictionary<string, Autodesk.Intent.LibrarySpec> c = null;
        b = null;
        string d = null;

        // Keys compare with current-culture, case-insensitive rules, so names that differ only in
        // case count as the same library.
        c = new Dictionary<string, Autodesk.Intent.LibrarySpec>(System.StringComparer.CurrentCultureIgnoreCase);
        b = Autodesk.Intent.Settings.GetDefinedLibraries();

        for (a = 0; a < b.Length; a++) {
            d = b[a];
            // Dictionary.Add throws ArgumentException on a repeated key. Two names such as Lib and
            // LIB therefore make the whole call fail instead of one overwriting the other.
            c.Add(d, Autodesk.Intent.Settings.GetLibrarySpec(d));
        }

        // The Values collection of the local dictionary is returned. Dictionary defines no
        // enumeration order, so the result need not follow the order of the names read above.
        IEnumerable<Autodesk.Intent.LibrarySpec> e = c.Values;
        return e;
    }

    // load dynamic rules
    public static unsafe int loadDynamicRules(void* part, string source) {
        // Deletes a part's dynamic rules, then compiles new ones from source. It finds the part's
        // shadow reference, deletes the dynamic rules there, wraps the text as a Node block, opens
        // it as a native string stream, sets the import globals from the part's reference and
        // compiles. The result is 0 when deletion and compilation both return 0; otherwise it is
        // the nonzero status of whichever failed first.
        int a;
        System.Text.StringBuilder b;
        int c;
        Autodesk.Intent.Kernel.TokenIDList d;
        _iobuf* e;
        Autodesk.Intent.Kernel.TokenIDList f = null;
        b = null;
        d = null;

        // f starts null and is passed by ref, so shadowRefForPart can set it before
        // deleteNodeDynamicRules receives it.
        a = Autodesk.Intent.Kernel.lowapi.shadowRefForPart(part, ref f);
        a = Autodesk.Intent.Kernel.lowapi.deleteNodeDynamicRules(f);

        // A nonzero deletion status ends the method with that code, and nothing is built, opened
        // or compiled.
        if (a != 0) {
            c = a;
        } else {
            // For source "Rule x = 1" the text becomes four lines, each followed by a newline: the
            // fixed header line, "Node", "Rule x = 1" and "End Node".
            b = new System.Text.StringBuilder();

            b.AppendLine("'! Intent Language(tm) 3.0");
            b.AppendLine("Node");
            b.Append(source);
            // The leading NewLine puts End Node on its own line when source has no trailing
            // newline. When source already ends with one, the only effect is an empty line before
            // End Node.
            b.AppendLine(System.Environment.NewLine + "End Node");

            // The built text is duplicated through StrDup, which pins the managed string only for
            // the dfk_strdup call. The native result goes to iOpenStringFile2, and the returned
            // stream e is what the compile call reads.
            e = Module1.iOpenStringFile2(StrDup(b.ToString()));
            d = null;

            // d is reset to null and passed by ref, so refForPart can set it to the part's
            // reference before it is copied below.
            a = Autodesk.Intent.Kernel.lowapi.refForPart(part, ref d);

            // These are static fields of lowapi, shared by every caller, and they are assigned
            // before the compile runs. The child name becomes 0 and the parent reference a new
            // TokenIDList built from d.
            Autodesk.Intent.Kernel.lowapi.g_importChildName = 0u;
            Autodesk.Intent.Kernel.lowapi.g_importParentRef = new Autodesk.Intent.Kernel.TokenIDList(d);

            // This compile status is the method's result once deletion has returned 0.
            a = Module1.compileModelFileFromStream(e);

            if (a != 0) {
                c = a;
            } else {
                c = 0;
            }
        }

        return c;
    }

    /// <summary>
    /// This is a static flag that starts false. Nothing in this class sets it, and
    /// KernelManagerExit does not change it.
    /// </summary>
    private static bool _isShuttingDown = false;
    public static bool isShuttingDown {
        // The getter returns a one-byte bool through the U1 return attribute, after copying the
        // field into a local.
        [return: MarshalAs(UnmanagedType.U1)]
        get { 
            bool a = _isShuttingDown; 
            return a; 
        }
        // The setter's value parameter is also marshalled as one byte, to match the getter.
        [param: MarshalAs(UnmanagedType.U1)]
        set { _isShuttingDown = value; }
    }

    /// <summary>
    /// DupMList calls this once per element, and the result is whatever Module1.DupValueBase
    /// returns.
    /// </summary>
    public static Autodesk.Intent.ValueBase DupValueBase(Autodesk.Intent.ValueBase val) {
        return Module1.DupValueBase(val);
    }
    /// <summary>
    /// deep is passed as one byte. ToMList calls this for every node and passes its own deep flag
    /// unchanged.
    /// </summary>
    public static unsafe Autodesk.Intent.ValueBase CreateItem(Value* val, [MarshalAs(UnmanagedType.U1)] bool deep) {
        return Module1.CreateItem(val, deep);
    }

    // Deep copy a mlist
    public static List<Autodesk.Intent.ValueBase> DupMList(List<Autodesk.Intent.ValueBase> mlist) {
        // Copies a managed list element by element through DupValueBase, keeping the original
        // order and count. A null input returns null, not an empty list; ToMList differs here,
        // returning an empty list for a null dlist.
        List<Autodesk.Intent.ValueBase> a = null;
        Autodesk.Intent.ValueBase b = null;

        b = null;

        if (mlist == null) {
            return null;
        } else {
            a = new List<Autodesk.Intent.ValueBase>();

            // Nested lists are not walked here, so any copying below the top level depends on
            // DupValueBase.
            foreach (Autodesk.Intent.ValueBase val in mlist) {
                b = DupValueBase(val);

                a.Add(b);
            }

            return a;
        }
    }
    /// <summary>
    /// Converts a native linked list into a managed list by following next pointers from the head
    /// until null, creating one item per node. For a three-node list the loop runs three times and
    /// the result holds three items in node order.
    /// </summary>
    public static unsafe List<Autodesk.Intent.ValueBase> ToMList(DList* dlist, [MarshalAs(UnmanagedType.U1)] bool deep) {
        List<Autodesk.Intent.ValueBase> a = null;
        DList* b;
        Autodesk.Intent.ValueBase d = null;

        a = new List<Autodesk.Intent.ValueBase>();

        // A null head returns an empty list rather than null.
        if (dlist == null) {
            return a;
        }

        b = dlist;

        while (b != null) {
            // The node pointer itself is passed as the Value*, so this relies on each DList node
            // beginning with its Value. The deep flag goes to every CreateItem call unchanged.
            d = CreateItem((Value*)b, deep);
            a.Add(d);
            b = b->next;
        }

        return a;
    }
    /// <summary>
    /// Recursively sets IsOwned on every Design, Part or World value, including values inside
    /// nested List values at any depth, and leaves other data types untouched. For [Part, x,
    /// [Design]], where x is any other type, the Part and the inner Design are marked and x is not.
    /// </summary>
    public static void markOwned(List<Autodesk.Intent.ValueBase> mlist) { // m for mlist i.e. Intent MList
        foreach (Autodesk.Intent.ValueBase a in mlist) {
            if (a.DataType == Autodesk.Intent.DataType.Design || a.DataType == Autodesk.Intent.DataType.Part || a.DataType == Autodesk.Intent.DataType.World) {
                a.IsOwned = true;
            } else if (a.DataType == Autodesk.Intent.DataType.List) {
                // A List value's AnObject is cast to the managed list type, and the cast throws
                // InvalidCastException if it holds anything else. A null list, at the top or
                // nested, makes the foreach throw NullReferenceException.
                markOwned((List<Autodesk.Intent.ValueBase>)a.AnObject);
            }
        }
    }

    // moving
    public static unsafe Vector* xformV(Vector* v, DF_Matrix* m, Vector* vout) {
        // xformV and xformP apply a DF_Matrix through native code, unlike invP and invV above,
        // which compute in managed code from Frame fields.
        return Module1.dfk_xformV(v, m, vout);
    }
    public static unsafe Point* xformP(Point* p, DF_Matrix* m, Point* q) {
        return Module1.dfk_xformP(p, m, q);
    }

    // cache
    public static unsafe int cacheStoreRule(Value* val, uint label, void* p, [MarshalAs(UnmanagedType.U1)] bool isPartRefFromWorld) {
        // Calls Module1.joz only when the V3CanCreate setting is true; otherwise it returns 0
        // without calling it. isPartRefFromWorld is passed as one byte.
        int result;

        // The setting is read on every call, so a change to it applies from the next store onward.
        if (Autodesk.Intent.Language.Settings.V3CanCreate) {
            result = Module1.joz(val, label, p, isPartRefFromWorld);
        } else {
            result = 0;
        }

        return result;
    }
}
