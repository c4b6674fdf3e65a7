/*
 * Records one edit to a design's rules so it can be carried out later by invoke. The edit can add,
 * delete or change a rule, revert or delete a whole design, or set a design's comments. Each
 * setter overwrites the op code and the fields that op needs, so an instance holds one pending op
 * and the last setter wins. Shadow variants address a rule by a reference chain and run through
 * DFKWrapper, while the others name a design and run through NativeKernelBridge. invoke turns the
 * stored managed strings back into native buffers and returns the kernel's status code.
 */
using System;

namespace Autodesk.Intent.Kernel
{
    public class CRuleOp
    {
        /// <summary>
        /// Selects reference-chain addressing over design addressing in the ADD, CHANGE and DELETE
        /// cases of invoke.
        /// </summary>
        private bool m_isShadow;
        private bool m_valid;
        private OpCode m_opcode;
        private uint m_ruleName;
        /// <summary>
        /// For the COMMENT op these two fields hold the head and tail comment instead of rule
        /// source.
        /// </summary>
        private string m_oldRule;
        private string m_newRule;
        private uint m_design;
        private TokenIDList m_shadowRefChain;
        private short m_Level;

        /// <summary>
        /// m_opcode is left at its default of CRULEOP_NULL, so invoke on a fresh op takes the
        /// default case and returns 0.
        /// </summary>
        public CRuleOp()
        {
            m_Level = 0;
            m_valid = false;
            m_design = 0U;
            m_ruleName = 0U;
            m_oldRule = null;
            m_newRule = null;
            m_shadowRefChain = null;
        }

        // Member: Property: Level
        public short Level
        {
            get
            {
                return this.m_Level;
            }
            set
            {
                this.m_Level = value;
            }
        }

        // Member: ADD
        public unsafe int addRule(uint designName, uint ruleName, char* newRuleSource)
        {
            this.m_isShadow = false;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_ADD;
            this.m_design = designName;
            this.m_ruleName = ruleName;
            // new string(char*) copies the null-terminated native text, so the caller's buffer
            // need not outlive the op.
            this.m_newRule = new string(newRuleSource);
            this.m_oldRule = null;
            return 0;
        }

        // Member: ADD_SHADOW
        public unsafe int addShadowRule(TokenIDList shadowRefChain, uint ruleName, char* newRuleSource)
        {
            this.m_isShadow = true;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_ADD;
            this.m_shadowRefChain = new TokenIDList(shadowRefChain);
            this.m_ruleName = ruleName;
            this.m_newRule = new string(newRuleSource);
            this.m_oldRule = null;
            return 0;
        }

        // Member: DELETE
        public int deleteRule(uint designName, uint ruleName)
        {
            this.m_isShadow = false;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_DELETE;
            this.m_design = designName;
            // Non-shadow setters leave m_shadowRefChain as it was. invoke reads the chain only
            // when m_isShadow is true.
            this.m_ruleName = ruleName;
            this.m_newRule = null;
            this.m_oldRule = null;
            return 0;
        }

        // Member: DELETE_SHADOW
        public int deleteShadowRule(TokenIDList shadowRefChain, uint ruleName)
        {
            this.m_isShadow = true;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_DELETE;
            this.m_shadowRefChain = new TokenIDList(shadowRefChain);
            this.m_ruleName = ruleName;
            this.m_newRule = null;
            this.m_oldRule = null;
            return 0;
        }

        // Member: CHANGE
        public unsafe int replaceRule(uint designName, uint ruleName, char* oldRuleSource, char* newRuleSource)
        {
            this.m_isShadow = false;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_CHANGE;
            this.m_design = designName;
            this.m_ruleName = ruleName;
            this.m_newRule = new string(newRuleSource);
            this.m_oldRule = new string(oldRuleSource);
            return 0;
        }

        // Member: CHANGE_SHADOW
        public unsafe int replaceShadowRule(TokenIDList shadowRefChain, uint ruleName, char* oldRuleSource, char* newRuleSource)
        {
            this.m_isShadow = true;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_CHANGE;
            this.m_shadowRefChain = new TokenIDList(shadowRefChain);
            this.m_ruleName = ruleName;
            this.m_newRule = new string(newRuleSource);
            this.m_oldRule = new string(oldRuleSource);
            return 0;
        }

        // Member: REVERTDES
        public unsafe int revertDesign(uint designName, char* newSource)
        {
            this.m_isShadow = false;
            this.m_opcode = OpCode.CRULEOP_REVERT;
            this.m_ruleName = 0U;
            this.m_oldRule = null;
            // Holds the whole design source that revert_design receives.
            this.m_newRule = new string(newSource);
            this.m_design = designName;
            this.m_shadowRefChain = null;
            return 0;
        }

        // Member: DELDES
        public int deleteDesign(uint designName)
        {
            this.m_isShadow = false;
            this.m_opcode = OpCode.CRULEOP_DELDES;
            this.m_ruleName = 0U;
            this.m_oldRule = null;
            this.m_newRule = null;
            this.m_design = designName;
            this.m_shadowRefChain = null;
            return 0;
        }

        // Member: COMMENT
        public unsafe int changeComment(uint designName, char* headComment, char* tailComment)
        {
            this.m_isShadow = false;
            this.m_valid = true;
            this.m_opcode = OpCode.CRULEOP_COMMENT;
            this.m_ruleName = 0U;
            // The head comment is kept in m_oldRule and the tail comment in m_newRule. invoke
            // applies them in that order.
            this.m_oldRule = new string(headComment);
            this.m_newRule = new string(tailComment);
            this.m_design = designName;
            this.m_shadowRefChain = null;
            return 0;
        }

        // Member: INVOKE
        // Performs the op through the kernel, which records its inverse in the open undo group.
        public unsafe int invoke()
        {
            char* source = null;
            try
            {
                switch (this.m_opcode)
                {
                    // ADD and CHANGE share one path, and CHANGE compiles only the new source. A
                    // shadow op creates a dynamic rule on the stored chain. Otherwise the source
                    // is copied to a native buffer and compiled under the design and rule name.
                    case OpCode.CRULEOP_ADD:
                    case OpCode.CRULEOP_CHANGE:
                        if (this.m_isShadow)
                        {
                            DFKWrapper.CreateDynamicRule(this.m_shadowRefChain, this.m_newRule);
                            return 0;
                        }
                        source = NativeKernelBridge.StrDup(this.m_newRule);
                        return NativeKernelBridge.compile_rule(this.m_design, this.m_ruleName, source);
                    case OpCode.CRULEOP_DELETE:
                        if (this.m_isShadow)
                        {
                            // DeleteDynamicRule takes the rule name as text, so the numeric token
                            // is converted through TokenID.
                            DFKWrapper.DeleteDynamicRule(this.m_shadowRefChain, new TokenID((int)this.m_ruleName).AsString);
                            return 0;
                        }
                        return NativeKernelBridge.delete_rule(this.m_design, this.m_ruleName);
                    case OpCode.CRULEOP_REVERT:
                        source = NativeKernelBridge.StrDup(this.m_newRule);
                        return NativeKernelBridge.revert_design(this.m_design, source);
                    case OpCode.CRULEOP_DELDES:
                        return NativeKernelBridge.deleteDesign(this.m_design, false);
                    case OpCode.CRULEOP_COMMENT:
                        iDesign* design = null;
                        // A nonzero status is returned before any buffer is allocated, so finally
                        // has nothing to free.
                        int result = NativeKernelBridge.getDesignEx(this.m_design, &design);
                        if (result != 0)
                            return result;
                        // The head buffer is freed right away so that source can hold the tail
                        // buffer. The tail buffer is then freed in finally, which gives two
                        // allocations and two frees.
                        NativeKernelBridge.desSetComment(design, source = NativeKernelBridge.StrDup(this.m_oldRule));
                        NativeKernelBridge.free(source);
                        NativeKernelBridge.desSetEndComment(design, source = NativeKernelBridge.StrDup(this.m_newRule));
                        return 0;
                    default:
                        return 0;
                }
            }
            catch (KernelException e)
            {
                // A KernelException becomes its error code, so callers see failure only through
                // the return value, as with the native calls. finally still frees any buffer.
                return e.ErrorCode;
            }
            finally
            {
                // source is still null for ops that allocate nothing, such as DELETE, DELDES and
                // shadow ops.
                if (source != null)
                    NativeKernelBridge.free(source);
            }
        }

        // Nested Type: OpCode
        private enum OpCode
        {
            CRULEOP_ADD = 1,
            CRULEOP_CHANGE = 3,
            CRULEOP_COMMENT = 6,
            CRULEOP_DELDES = 5,
            CRULEOP_DELETE = 2,
            CRULEOP_NULL = 0,
            CRULEOP_REVERT = 4
        }
    }
}
