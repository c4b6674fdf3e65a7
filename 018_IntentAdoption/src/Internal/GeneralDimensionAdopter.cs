/*
 * Adopts a general dimension by writing one rule to the output. A helper created for the dimension
 * supplies the rule name, design and parameter values, which fill the iks.GeneralDimension
 * template.
 */
using System;
using Inventor;

namespace Intent.Adoption.Internal
{
    public class GeneralDimensionAdopter : ObjectAdopter
    {
        GeneralDimensionHelper m_helper;
        GeneralDimension m_generalDimension; 
        public GeneralDimensionAdopter(GeneralDimension generalDim)
        {
            m_generalDimension = generalDim;
            m_helper = GeneralDimensionHelper.CreateHelper(m_generalDimension);
        }

        protected override void PerformAdopt() 
        {
            // The rule name is set before the try, so it is kept even if a later step throws.
            ruleName = m_helper.IntentRuleName;
            try
            {
                ParameterValueDictionary colParams = m_helper.GetParameterValues();
                string template = AdoptUtil.GetTemplate("iks.GeneralDimension");
                OutputWriter.WriteLine(template, ruleName, m_helper.IntentDesign, colParams.ToString());

            }
            catch (Exception ex)
            {
                // Any failure while reading values or writing is reported instead of thrown.
                ReportException(ex);
            }
        }
    }
}
