using System.Collections.Generic;

/// <summary>
/// The server's reply envelope {code, content, errors}; errors are filled on Code.param_error.
/// </summary>
public class Response
{
    public Code code;
    public List<ParamError> errors;
}

public class Response<T> : Response
{
    public T content;
}

/// <summary>
/// A rejected request field (key = field name) with the message to show.
/// </summary>
public class ParamError
{
    public string key;
    public string msg;
}
