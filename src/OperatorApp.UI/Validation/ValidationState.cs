/*
 * Three states in declared order: Ok (0), Warning (1), Error (2).
 */
using FluentValidation.Results;

namespace OperatorApp.UI.Validation
{
    public enum ValidationState
    { 
        Ok,
        Warning,
        Error 
    }
}
