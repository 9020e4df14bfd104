stand-in Connect IQ watch face
