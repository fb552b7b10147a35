/*
 * Value type pairing an interlocutor with an inbox type and an optional data string, which
 * defaults to empty.
 */
using System;

public struct InboxData {
  public InboxData(string interlocutor, InboxType type, string data = "") {
    Interlocutor = interlocutor;
    Type = type;
    Data = data;
  }

  public string Interlocutor { get; set; }
  public InboxType Type { get; set; }
  public string Data { get; set; }
}
