namespace ValmeRia.Models.Exceptions
{
    /// <summary>
    /// The outcome of an operation: success with a value, or failure with an error text.
    /// </summary>
    public class Result
    {
        public static Result<T> Ok<T>(T value) => new Result<T>(true, value, null);

        public static Result<T> Fail<T>(string error) => new Result<T>(false, default, error);
    }

    public class Result<T>
    {
        internal Result(bool isSuccess, T value, string error)
        {
            IsSuccess = isSuccess;
            Value = value;
            Error = error;
        }

        public bool IsSuccess { get; }

        public T Value { get; }

        public string Error { get; }
    }
}
