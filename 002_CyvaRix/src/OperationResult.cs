/*
 * Reports whether a service operation succeeded, together with a list of error texts, and adds a
 * generic form that also carries data. Static helpers build common failures with fixed messages,
 * and each helper returns a new instance with its own Errors list. A bool converts implicitly into
 * a result with no errors. OperationResult<T> can be built from a plain result, copying its
 * outcome and errors while Data keeps its default-constructed value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvaRix
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class OperationResult
    {
        [DataMember]
        public bool Result = true;

        [DataMember]
        public List<string> Errors = new List<string>();

        /// <summary>
        /// This lets a method that returns OperationResult write "return false;", which yields
        /// Result false with an empty Errors list.
        /// </summary>
        public static implicit operator OperationResult(bool value)
        {
            return new OperationResult { Result = value };
        }

        public static OperationResult NotLoggedInResult() {
            OperationResult result = new OperationResult { Result = false };
            result.Errors.Add("You need to log in.");
            return result;
        }

        public static OperationResult InvalidOperationResult()
        {
            OperationResult result = new OperationResult { Result = false };
            result.Errors.Add("Invalid operation.");
            return result;
        }

        public static OperationResult TrialVersionExpiredResult()
        {
            OperationResult result = new OperationResult { Result = false };
            result.Errors.Add("Trial version expired.");
            return result;
        }


        public static OperationResult OperationSuccessfulResult()
        {
            return new OperationResult() { Result = true };
        }

        public static OperationResult OperationFailedResult(string error) {
            return OperationFailedResult(new List<string>() { error });
        }

        /// <summary>
        /// Enumerates the errors once and copies each entry, so later changes to the source do not
        /// show here. A null sequence throws NullReferenceException in the foreach.
        /// </summary>
        public static OperationResult OperationFailedResult(IEnumerable<string> errors)
        {
            OperationResult result = new OperationResult { Result = false };
            foreach (var error in errors)
            {
                result.Errors.Add(error);
            }
            return result;
        }

        public static OperationResult InvalidLoginResult()
        {
            OperationResult result = new OperationResult { Result = false };
            result.Errors.Add("Invalid username or password.");
            return result;
        }

        public static OperationResult PermissionError()
        {
            OperationResult result = new OperationResult { Result = false };
            result.Errors.Add("you are not allowed to do that.");
            return result;
        }
    }

    [DataContract]
    public class OperationResult<T> : OperationResult where T : new()
    {
        [DataMember]
        public T Data = new T();

        public OperationResult()
        {
        }

        /// <summary>
        /// A null operationResult throws. The errors are appended to this instance's own new list
        /// rather than shared with the source.
        /// </summary>
        public OperationResult(OperationResult operationResult)
        {
            Result = operationResult.Result;
            Errors.AddRange(operationResult.Errors);
        }
    }
}
