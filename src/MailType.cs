// The kinds of mail are Mailbox's nested enum; callers outside Mailbox name it bare.
global using MailType = Mailbox.MailType;
