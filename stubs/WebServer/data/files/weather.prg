stand-in Connect IQ weather widget
